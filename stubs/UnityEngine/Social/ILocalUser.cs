// Stand-in for UnityEngine.SocialPlatforms.ILocalUser: the player signed in on the device.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> p_callback);
    }
}
