/*
 * Starts a purchase restore through the map's F2P manager on click and logs the boolean result the
 * manager passes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestorePurchaseHelper : MonoBehaviour
{
    public GameObject RestorePurchaseButton;

    public void RestorePurchase()
    {
        LogglyOutputHandler.Log("Restore button clicked");
        RRMap.Instance.F2PManager.RestorePurchase(OnRestoreCallback);
    }

    void OnRestoreCallback(bool p_restored)
    {
        Debug.Log("[RestorePurchaseHelper] Game restored: " + p_restored);
    }
}
