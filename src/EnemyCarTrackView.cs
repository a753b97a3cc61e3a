using UnityEngine;

/// <summary>
/// An opponent on the track; opponents only run into the player's car, not into each other.
/// </summary>
public class EnemyCarTrackView : BaseCarTrackView
{
	protected override bool ReactsTo(Collider p_other)
	{
		CarCollidable other = p_other.GetComponent<CarCollidable>();
		return base.ReactsTo(p_other) && (other == null || (other.View != null && other.View.Controller != null && other.View.Controller.IsPlayer));
	}
}
