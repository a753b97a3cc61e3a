// Stand-in for UnityEngine.RemoteSettings: the engine's remote configuration; the stand-in has no server, so Updated is never raised.
using System;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static event Action Updated
        {
            add { }
            remove { }
        }
    }
}
