using UnityEngine;

/// <summary>
/// A coin on the road: the player's racing car picks it up by driving through it, and it leaves the
/// road.
/// </summary>
public class CoinProp : MonoBehaviour
{
    private void OnTriggerEnter(Collider p_other)
    {
        PlayerCarTrackView view = p_other.GetComponent<PlayerCarTrackView>();
        if (view != null && view.Controller != null && view.Controller.IsActive)
        {
            RRApplication.Instance.Game.PlayerCar.CollectCoin();
            gameObject.SetActive(false);
        }
    }
}
