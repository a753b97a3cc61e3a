/*
 * Builds the expansion-file check scene: an event system, a canvas and a download manager. It
 * gives the manager three hidden panels, each with a message and one button calling one of the
 * manager's methods. NavScene then receives each button's path, panel name then button name.
 */
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The expansion-file check before the title: its panels (download, no storage, permission) are hidden until the check shows one.</summary>
        private static void ObbCheck()
        {
            Add("EventSystem", null, typeof(EventSystem));
            Transform canvas = Add("Canvas", null).transform;
            OBBDownloadManager manager = Add("OBBDownloadManager", null, typeof(OBBDownloadManager)).GetComponent<OBBDownloadManager>();
            manager.GODownloadOBB = ObbPanel(canvas, "DownloadOBB", "THE GAME DATA MUST BE DOWNLOADED", "Download", manager.DownloadOBB);
            manager.GOSkipDownload = ObbPanel(canvas, "SkipDownload", "NO STORAGE FOR THE GAME DATA", "Skip", manager.LoadNextScene);
            manager.GOPermissionInfo = ObbPanel(canvas, "PermissionInfo", "ALLOW ACCESS TO STORAGE TO READ THE GAME DATA", "Allow", manager.OnRequestPermissionClick);
            NavScene(canvas, "DownloadOBB/Download", "SkipDownload/Skip", "PermissionInfo/Allow");
        }

        /// <summary>
        /// Builds one panel under the canvas with a message and a single nav button named by
        /// p_button, which the paths in ObbCheck rely on. The panel starts hidden.
        /// </summary>
        private static GameObject ObbPanel(Transform p_canvas, string p_name, string p_message, string p_button, UnityAction p_onClick)
        {
            GameObject panel = Add(p_name, p_canvas);
            AddText("Message", panel.transform, p_message);
            Add(p_button, panel.transform, typeof(Button), typeof(UINavControl)).GetComponent<Button>().onClick.AddListener(p_onClick);
            panel.SetActive(false);
            return panel;
        }
    }
}
