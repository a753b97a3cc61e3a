// Part of the social stand-in: the one player of the device, shared by every platform; sign-in fails when SIGNIN=off.
using System;

namespace UnityEngine.SocialPlatforms
{
    internal sealed class LocalUser : ILocalUser
    {
        /// <summary>The device's player.</summary>
        internal static LocalUser Player = new LocalUser();

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> p_callback)
        {
            if (string.Equals(Environment.GetEnvironmentVariable("SIGNIN"), "off", StringComparison.OrdinalIgnoreCase))
            {
                Debug.Log("[Social] Sign-in failed (SIGNIN=off).");
                authenticated = false;
            }
            else
            {
                Debug.Log("[Social] Signed in the local player.");
                authenticated = true;
            }
            p_callback?.Invoke(authenticated);
        }
    }
}
