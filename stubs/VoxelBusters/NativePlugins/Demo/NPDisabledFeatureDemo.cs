// Stand-in for the VoxelBusters native plug-in's NPDisabledFeatureDemo: the base of a feature's demo when that feature is disabled; the screen says so.
using UnityEngine;
using UnityEngine.StandIn;

namespace VoxelBusters.NativePlugins.Demo
{
    public class NPDisabledFeatureDemo : MonoBehaviour, IShownOnScreen
    {
        string IShownOnScreen.ScreenLine(string p_path)
        {
            return "\"" + GetType().Name + ": this feature is disabled\"  (" + p_path + ")";
        }
    }
}
