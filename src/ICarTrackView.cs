/*
 * Describes the on-track car view that a BaseCar controller is attached to: its size, current and
 * last-frame bounds and position, lateral offset, and visual toggles for turning, brake lights and
 * nitro.
 */
using UnityEngine;

public interface ICarTrackView
{
	float Width { get; }
	float Length { get; }
	Bounds Bounds { get; }
	Bounds LastFrameBounds { get; }

	BaseCar Controller { get; set; }
	float LateralOffset { get; set; }
	Transform CarTransform { get; }
	CarCollidable ModelCollidable { get; }
	Vector3 LastFramePosition { get; }
	TireBoundsListener TireListener { get; }

	void InitializeModel( GameObject p_modelPrefab );
	void ApplyLateralImpact( float p_force, float p_sign );
	void SetTurningDirection( float p_direction );
	void SetBrakeLightOn( bool p_state );
	void SetNitroOn( bool p_on );
	void PlayNitroSmoke();

	CarAnimationController AnimController { get; }
}
