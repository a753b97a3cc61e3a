/*
 * Wraps the Facebook SDK as a singleton created on first use, covering login, the friend list,
 * leaderboard score upload and screenshot sharing. Login runs Init first. Its callback starts a
 * coroutine that waits for the SDK and gives an existing session two seconds to appear. It then
 * handles the login, or opens the read-permission dialog if the profile allows auto login. A
 * successful login fetches the player's id, first name and up to 100 friends in one Graph call,
 * which fills the fields behind the name and picture getters.
 */
using System;
using UnityEngine;
using LitJson;
using Branevia.Utilities;
using Branevia.hcapi.services.util;
using System.Collections.Generic;
using Facebook.Unity;
using com.branevia.retroracers.model.item.game;
using Branevia.hcapi.services;
using Branevia.hcapi;
using Branevia.hcapi.model.response;
using Branevia.hcapi.model.request.leaderboard;

/// <summary>
/// Contains all the facebook related stuff.
/// </summary>
public class FacebookManager
{
    /// <summary>
    /// Only the first five friends in the Graph reply get their pictures fetched when the list
    /// arrives. The rest are fetched on request through GetUserPicture.
    /// </summary>
    private const int FRIEND_PIC_PRELOAD_COUNT = 5;

    /// <summary>
    /// One-shot listener: HandleLogin calls it after a successful login and then sets it to null,
    /// so callers must subscribe again before each login.
    /// </summary>
    public Action OnLogin;
    /// <summary>
    /// One-shot like OnLogin: it is cleared after the first error-free friend-list reply. An error
    /// reply returns before it is called.
    /// </summary>
    public Action OnFriendlistFetched;
    /// <summary>
    /// Unlike the two one-shot listeners, this one is kept after being called, so it fires on every
    /// score response.
    /// </summary>
    public Action OnScoreSet;

    public string[] FriendIds
    {
        // Reading this can start a Graph request when no valid list has arrived. It still returns
        // the current array at once, which can be null, and GetFriendsListCallback replaces it
        // later.
        get
        {
            if (!ValidFriendListReceived || m_friendIds == null)
                RequestFriendList();
            return this.m_friendIds;
        }
    }
    public string PlayerId { get { return this.m_playerId; } }
    public bool IsLoggedIn { get { return FB.IsLoggedIn; } }
    /// <summary>
    /// Set to true after the first error-free friend-list reply, even one with no friends. Nothing
    /// shown here sets it back to false.
    /// </summary>
    public bool ValidFriendListReceived { get; private set; }

    private static FacebookManager m_instance;

    public static FacebookManager Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new FacebookManager();

            return m_instance;
        }
    }

    private FacebookPictureCache m_pictureCache;
    /// <summary>
    /// m_init is set as soon as FB.Init is called, but m_initComplete only once InitCallback runs.
    /// LoginToFacebook uses the pair so that calls made while init is pending do nothing.
    /// </summary>
    private bool m_init;
    private bool m_initComplete;
    private string m_playerId;
    private string m_playerName;
    private string[] m_friendIds;
    private Dictionary<string, string> m_friendNames;
    private AccessToken m_accessToken;
    private string m_screenshotMessage;
    private Action m_screenshotCallback;
    /// <summary>
    /// Prevents overlapping friend-list requests. It is cleared at the top of the callback,
    /// including on error, so a failed request can be retried.
    /// </summary>
    private bool m_waitingFriendList;

    public FacebookManager()
    {
        m_pictureCache = new FacebookPictureCache();
    }

    #region SocialService session management

    /// <summary>
    /// The first call only initializes; login then follows from WaitForLogin if a session exists or
    /// auto login is on. Calls made while init is pending are ignored, and later calls open the
    /// login dialog.
    /// </summary>
    internal void LoginToFacebook()
    {
        if (!m_init)
        {
            Init();
        }
        else if (m_initComplete)
        {
            Login();
        }
    }

    internal void LogoutFromFacebook()
    {
        if (IsLoggedIn)
        {
            FB.LogOut();
            UserProfilePersistence.Instance.SetLoggedToFacebook(false);
        }
    }

    internal void TrackAppActivation()
    {
        if (FB.IsInitialized)
            FB.ActivateApp();
    }

    #endregion

    #region Initialization

    internal void Init()
    {
        if (m_init)
            return;

        m_init = true;
        FB.Init(InitCallback);
    }

    private void InitCallback()
    {
        // Once Facebook SDK is initialized, signal an app activation App Event
        TrackAppActivation();

        m_initComplete = true;
        // Login handling runs as a coroutine so it can poll the SDK state over several frames.
        CoroutineTools.Invoke(WaitForLogin);
    }

    #endregion
    
    #region Login
    // Wait for facebook initialization and login
    // If User is already logged to FB, trigger login
    private System.Collections.IEnumerator WaitForLogin()
    {
        // Once FB initializes and user is logged, trigger login
        while (!FB.IsInitialized) 
        {
            yield return null;
        }

        // Gives a cached session up to two seconds of frame time to be reported as logged in
        // before falling back to auto login.
        float timer = 0;
        while ((!IsLoggedIn) && (timer < 2.0f))
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // If User already logged, trigger login
        if (IsLoggedIn)
        {
            HandleLogin();
        }
        else 
        {
            // Auto login user to FB
            if (UserProfilePersistence.Instance.UserProfile.FacebookAutoLogin) 
            {
                Login();
            }
        }
    }
    /// <summary>
    /// Login wrapper to login to FB
    /// </summary>
    private void Login()
    {
        if (!IsLoggedIn)
        {
            // The indicator shown here is paired with the ReportConnectionResult call that
            // HandleLogin makes in both of its branches.
            ConnectionFeedbackManager.ShowSmallFeedback();

            FB.LogInWithReadPermissions(
                new string[]
                {
                    "public_profile",
                    "email",
                    "user_friends",
                }, LoginCallback);
        }
    }
    /// <summary>
    /// Called after login to FB is ready
    /// </summary>
    /// <param name="result"></param>
    private void LoginCallback(ILoginResult result)
    {
        // The token is stored only for a clean login. HandleLogin still runs in every case and
        // decides by FB.IsLoggedIn, so a cancelled or failed login reaches its failure branch.
        if (string.IsNullOrEmpty(result.Error) && (!result.Cancelled))
        {
            m_accessToken = result.AccessToken;
        }
        HandleLogin();
    }

    private void HandleLogin()
    {
        if (IsLoggedIn)
        {
            RequestFriendList();
            OnLogin.SafeCall();
            OnLogin = null;
            UserProfilePersistence.Instance.SetLoggedToFacebook(true);
            ConnectionFeedbackManager.ReportConnectionResult(true);
        }
        else
        {
            UserProfilePersistence.Instance.SetFacebookAutoLogin(false);
            ConnectionFeedbackManager.ReportConnectionResult(false);
        }
    }
    #endregion

    #region Friends
    private void RequestFriendList()
    {
        if (IsLoggedIn && !m_waitingFriendList)
        {
            m_waitingFriendList = true;
            // Asks for the player's id and first name plus the id and first name of up to 100
            // friends in a single call.
            FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, GetFriendsListCallback);
        }
    }

    private void GetFriendsListCallback(IGraphResult result)
    {
        m_waitingFriendList = false;

        if (!string.IsNullOrEmpty(result.Error))
            return;

        JsonData data = JsonMapper.ToObject(result.RawResult);
        // Expects the reply shape {id, first_name, friends: {data: [{id, first_name}, ...]}}. The
        // player's own picture is requested before the friends are read.
        JsonData friendData = data["friends"]["data"];

        m_playerId = data["id"].ToString();
        m_playerName = data["first_name"].ToString();
        m_pictureCache.RetrieveUserPicture(m_playerId);
        ValidFriendListReceived = true;

        // When the friends array is empty, the previous m_friendIds and m_friendNames are kept
        // rather than replaced.
        if (friendData != null && friendData.Count > 0)
        {
            m_friendIds = new string[friendData.Count];
            m_friendNames = new Dictionary<string, string>();

            for (int i = 0; i < friendData.Count; i++)
            {
                JsonData currData = friendData[i];
                m_friendIds[i] = currData["id"].ToString();
                m_friendNames[m_friendIds[i]] = currData["first_name"].ToString();

                // Example: with 8 friends, indices 0 to 4 get pictures preloaded, and 5 to 7 are
                // fetched only when asked for.
                if (i < FRIEND_PIC_PRELOAD_COUNT)
                {
                    m_pictureCache.RetrieveUserPicture(m_friendIds[i]);
                }
            }
        }

        OnFriendlistFetched.SafeCall();
        OnFriendlistFetched = null;
    }
    #endregion

    /// <summary>
    /// Set score to FB leaderboard
    /// </summary>
    /// <param name="p_seconds">Time in seconds</param>
    public void SetScore(GameObject p_go, double p_seconds)
    {
        // Each call adds a new WebRequestHelper component to the given GameObject and builds a new
        // services client around it.
        WebRequestHelper httpHelper = p_go.AddComponent<WebRequestHelper>();
        GoogleCloudSettings settings = GoogleCloudSettingsProvider.Settings;
        HorizonChaseServices services = new HorizonChaseServices(settings, httpHelper);
        SetScoreRequest request = new SetScoreRequest();
        // The id and token come from the SDK's current access token, so a Facebook session must
        // exist before this is called.
        request.fbid = AccessToken.CurrentAccessToken.UserId;
        request.token = AccessToken.CurrentAccessToken.TokenString;
        request.track = StaticData.Race.ItemId;
        request.platform = GetPlatform() ;
        request.car = StaticData.CarId ?? "default_value";
        // Seconds are sent as whole milliseconds, truncated by the cast: 83.4567 s becomes 83456.
        request.time = (long) (p_seconds * 1000);
        services.setScore(request, OnSetScoreResponse);
    }

    public string GetPlayerName()
    {
        return m_playerName;
    }

    public void GetPlayerPicture(FacebookScoreComponent p_component)
    {
        m_pictureCache.RetrieveUserPicture(m_playerId, p_component);
    }

    public string GetUserName(string p_userId)
    {
        // The player's own id is checked first, then the friend dictionary. Unknown ids, or any
        // friend id asked for before the list arrives, give "No Name". Equals is called on
        // p_userId, so it must not be null.
        if (p_userId.Equals(m_playerId))
        {
            return m_playerName;
        }
        if ((m_friendNames != null) && (m_friendNames.ContainsKey(p_userId)))
            return m_friendNames[p_userId];
        return "No Name";
    }

    public void GetUserPicture(string p_userId, FacebookScoreComponent p_component)
    {
        m_pictureCache.RetrieveUserPicture(p_userId, p_component);
    }

    private void OnSetScoreResponse(ReturnWS obj)
    {
        // The response content is not inspected; OnScoreSet fires for any reply passed to this
        // callback.
        OnScoreSet.SafeCall();
    }


    #region Share to Facebook

    /// <summary>
    /// The message and callback are held in fields across the permission dialog, the screenshot
    /// coroutine and the upload. A second share started before the first completes overwrites them.
    /// </summary>
    public void ShareScreenshotToFacebook(string text, Action onShareComplete)
    {
        m_screenshotMessage = text;
        m_screenshotCallback = onShareComplete;

        FB.LogInWithPublishPermissions(new string[] { "publish_actions" }, PublishLoginCallback);
    }

    private void PublishLoginCallback(ILoginResult result)
    {
        // On cancel or error the caller's callback still runs, so callers get one completion call
        // whether or not anything was posted.
        if (result.Cancelled || (!string.IsNullOrEmpty(result.Error)))
        {
            m_screenshotCallback.SafeCall();
            m_screenshotMessage = string.Empty;
            m_screenshotCallback = null;
        }
        else
        {
            
            CoroutineTools.Invoke(TakeScreenshot);
        }
    }

    private System.Collections.IEnumerator TakeScreenshot()
    {
        // Wait until end of frame so that we have everything rendered on screen
        yield return new WaitForEndOfFrame();
        // Create a texture the size of the screen, RGB24 format
        Texture2D _texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // Get whatever is inside Screen (mainly Camera view).
        _texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // Apply uploads the read pixels before encoding; the texture is destroyed once encoded.
        _texture.Apply();

        WWWForm wwwForm = new WWWForm();
        // The PNG goes in an "image" multipart field and the text in "message", posted to the
        // player's photos edge.
        wwwForm.AddBinaryData("image", _texture.EncodeToPNG(), "Screenshot.png");
        wwwForm.AddField("message", m_screenshotMessage);
        UnityEngine.Object.Destroy(_texture);

        FB.API(@"me/photos", HttpMethod.POST, ShareScreenshotCallback, wwwForm);
    }

    private void ShareScreenshotCallback(IGraphResult result)
    {
        // Runs for both success and failure of the upload, since the result is not checked, then
        // clears the stored share state.
        m_screenshotCallback.SafeCall();
        m_screenshotMessage = string.Empty;
        m_screenshotCallback = null;
    }

    #endregion Share to Facebook


    private string GetPlatform()
    {
        // The leaderboard platform is always reported as "Android".
        return "Android";
    }

}
