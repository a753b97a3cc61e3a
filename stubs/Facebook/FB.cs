// Stand-in for Facebook.Unity.FB, the Facebook SDK: the local user logs in unless SIGNIN=off; the Graph API answers from LocalGraph.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        internal const string LOG_PREFIX = "[Facebook]";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>Initializes at once and calls back; no earlier session is restored, so the user starts logged out.</summary>
        public static void Init(InitDelegate p_onInitComplete)
        {
            IsInitialized = true;
            Debug.Log(LOG_PREFIX + " Initialized.");
            p_onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log(LOG_PREFIX + " App activation recorded.");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> p_permissions, FacebookDelegate<ILoginResult> p_callback)
        {
            LogIn("read", p_permissions, p_callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> p_permissions, FacebookDelegate<ILoginResult> p_callback)
        {
            LogIn("publish", p_permissions, p_callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log(LOG_PREFIX + " Logged out.");
        }

        /// <summary>A Graph API call, answered at once by the local graph; an error while logged out.</summary>
        public static void API(string p_query, HttpMethod p_method, FacebookDelegate<IGraphResult> p_callback, WWWForm p_formData = null)
        {
            IGraphResult result = LocalGraph.Answer(p_query, p_method, p_formData);
            p_callback?.Invoke(result);
        }

        /// <summary>Logs in the local user, read and publish permissions alike; fails, leaving the session as it was, before Init or when SIGNIN=off.</summary>
        private static void LogIn(string p_kind, IEnumerable<string> p_permissions, FacebookDelegate<ILoginResult> p_callback)
        {
            string permissions = p_permissions == null ? string.Empty : string.Join(", ", p_permissions);
            LoginResult result;
            if (!IsInitialized)
            {
                result = new LoginResult("FB.Init was not called.", null);
                Debug.LogError(LOG_PREFIX + " Log-in failed: " + result.Error);
            }
            else if (string.Equals(Environment.GetEnvironmentVariable("SIGNIN"), "off", StringComparison.OrdinalIgnoreCase))
            {
                result = new LoginResult("Log-in failed (SIGNIN=off).", null);
                Debug.Log(LOG_PREFIX + " " + result.Error);
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken(LocalGraph.UserId, "local-token-" + LocalGraph.UserId);
                result = new LoginResult(null, AccessToken.CurrentAccessToken);
                Debug.Log(LOG_PREFIX + " Logged in " + LocalGraph.UserName + " (" + LocalGraph.UserId + ") with " + p_kind + " permissions: " + permissions + ".");
            }
            p_callback?.Invoke(result);
        }

        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }
    }
}
