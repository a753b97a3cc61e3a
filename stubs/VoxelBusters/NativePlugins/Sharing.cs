// Stand-in for the VoxelBusters native plug-in's Sharing: the share sheet is logged and answers closed in the next frame; nothing is shared.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class Sharing
    {
        public void ShowView(ShareSheet p_sheet, Action<eShareResult> p_onCompletion)
        {
            Debug.Log("[Sharing] Share sheet: \"" + p_sheet.Text + "\"" + (p_sheet.HasScreenShot ? " with a screenshot." : "."));
            Engine.Later(() => p_onCompletion?.Invoke(eShareResult.CLOSED));
        }
    }
}
