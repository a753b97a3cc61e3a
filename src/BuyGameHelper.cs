using UnityEngine;

/// <summary>
/// The full-game offer's buttons: a locked city's unlock button shows the offer, the offer's buy
/// button buys the game.
/// </summary>
public class BuyGameHelper : MonoBehaviour
{
    public void ShowUnlockPopup()
    {
        RRMap.Instance.F2PManager.ShowUnlockPopup();
    }

    public void BuyGame()
    {
        LogglyOutputHandler.Log("Buy button clicked");
        RRMap.Instance.F2PManager.BuyGameMobileAndTVBundle();
    }
}
