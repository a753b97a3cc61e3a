/*
 * The first time the player's car enters this trigger, this forces its fuel low through the
 * tutorial hook and then removes this component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialForceFuelLow : MonoBehaviour
{
    private void OnTriggerEnter(Collider p_collider)
    {
        CarCollidable car = p_collider.GetComponent<CarCollidable>();
        if (car != null && car.View.Controller.IsPlayer)
        {
            RRApplication.Instance.Game.PlayerCar.TutorialSetLowFuel();
            Destroy(this);
        }
    }
}
