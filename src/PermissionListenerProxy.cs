using UnityEngine;

/// <summary>
/// The Java listener handed to the permission requester: its answer goes to the expansion-file check.
/// </summary>
public class PermissionListenerProxy : AndroidJavaProxy
{
    private readonly OBBDownloadManager m_manager;

    public PermissionListenerProxy(OBBDownloadManager p_manager) : base("com.branevia.utils.PermissionListener")
    {
        m_manager = p_manager;
    }

    /// <summary>Called from Java, by the Java name, when the request is answered.</summary>
    public void onPermissionRequestComplete(bool p_result)
    {
        m_manager.OnPermissionRequestComplete(p_result);
    }
}
