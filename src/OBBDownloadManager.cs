/*
 * Gates the game's start on Android storage permission and on the main expansion file. On Android
 * TV it asks for permission and loads the title scene at once. Elsewhere a coroutine hides the
 * three panels, waits for permission, then polls for the main expansion file while showing the
 * download panel, loads that file as an asset bundle and loads the title scene. The permission
 * answer arrives asynchronously through OnPermissionRequestComplete, which sets the flag the
 * coroutine polls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OBBDownloadManager : MonoBehaviour
{
    public GameObject GODownloadOBB;
    public GameObject GOSkipDownload;
    public GameObject GOPermissionInfo;
    bool _permissionGiven = false;

	void Start()
	{
        if(PlatformUtils.IsAndroidTV)
        {
            RequestPermission ();
            LoadNextScene();
        }
        else
        {
            StartCoroutine(RequestObbRoutine());
        }

	}

    public void LoadNextScene()
    {
        Debug.Log("[OBBDownloadManager] Loading title scene.");
        SceneManager.LoadScene("title");
    }

    IEnumerator RequestObbRoutine()
    {
        GODownloadOBB.SetActive(false);
        GOSkipDownload.SetActive(false);
        GOPermissionInfo.SetActive(false);

        RequestPermission();

        // The permission panel stays up until the callback reports true; a false answer keeps the
        // loop waiting, and OnRequestPermissionClick can ask again.
        if (!_permissionGiven)
        {
            GOPermissionInfo.SetActive(true);
            while (!_permissionGiven)
                yield return null;
            GOPermissionInfo.SetActive(false);
        }

        // Just to avoid possible flickering of the downloading process appearing until next scene load.
        yield return new WaitForSeconds(.2f);

        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        Debug.Log("[OBBDownloadManager] Expansion filepath: " + expPath);

        // A null expansion path ends the routine with only the skip panel shown, and the title
        // scene is not loaded from here.
        if (expPath == null)
        {
            GOSkipDownload.SetActive(true);
            yield break;
        }

        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        if (mainPath == null)
        {
            GODownloadOBB.SetActive(true);
            // Polls every half second, so the routine resumes within about 0.5 s of the file
            // appearing, for example after DownloadOBB fetched it.
            do
            {
                yield return new WaitForSeconds(0.5f);
                mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            }
            while (mainPath == null);
        }
            
        string uri = "file://" + mainPath;
        Debug.Log("[OBBDownloadManager] downloading " + uri);

        AssetBundle.LoadFromFile(mainPath);

        LoadNextScene();
    }

    void RequestPermission()
    {
        Debug.Log("[OBBDownloadManager] Getting okay to start from requester...");
        using(var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            var currentActivity = unityPlayer.GetStatic <AndroidJavaObject> ("currentActivity");
            // The requester is built on the Android UI thread, and the proxy carries this
            // component so the answer reaches OnPermissionRequestComplete.
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
                var listener = new PermissionListenerProxy(this);
                var requester = new AndroidJavaObject("com.branevia.utils.PermissionRequester", currentActivity, listener);
            }));
        }
    }

    public void OnPermissionRequestComplete(bool result)
    {
        Debug.Log("[OBBDownloadManager] OnPermissionRequestComplete : " + result);
        _permissionGiven = result;
    }

    public void OnRequestPermissionClick()
    {
        RequestPermission();
    }

    public void DownloadOBB()
    {
        GooglePlayDownloader.FetchOBB();
    }
}
