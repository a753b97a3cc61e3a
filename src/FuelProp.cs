using UnityEngine;

/// <summary>
/// Fuel on the road: the player's racing car refuels by driving through it, and it leaves the road.
/// </summary>
public class FuelProp : MonoBehaviour
{
    private void OnTriggerEnter(Collider p_other)
    {
        PlayerCarTrackView view = p_other.GetComponent<PlayerCarTrackView>();
        if (view != null && view.Controller != null && view.Controller.IsActive)
        {
            RRApplication.Instance.Game.PlayerCar.FuelTank.RegainFuel();
            gameObject.SetActive(false);
        }
    }
}
