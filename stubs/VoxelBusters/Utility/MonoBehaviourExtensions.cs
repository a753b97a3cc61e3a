// Stand-in for the VoxelBusters utility's MonoBehaviour extensions: the stand-in never pauses the engine for a native view, so there is nothing to resume.
using UnityEngine;

namespace VoxelBusters.Utility
{
    public static class MonoBehaviourExtensions
    {
        public static void ResumeUnity(this MonoBehaviour p_behaviour)
        {
        }
    }
}
