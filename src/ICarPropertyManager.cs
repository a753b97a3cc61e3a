/*
 * Defines what a per-car property source must expose: the drift, slope, nitro, base car and car
 * model data, upgrade values, and derived figures for speed, acceleration, braking, turning, curve
 * force, collisions, nitro and fuel. Only the four current-speed queries and GetTurningStrength
 * take a CarEngine. The remaining members take no engine, so an implementation answers them from
 * its own data.
 */
using UnityEngine;
using System.Collections.Generic;


public interface ICarPropertyManager
{
	DriftFrictionData DriftFrictionData { get; set; }
	SlopeEngineData SlopeData { get; set; }
	NitroEngineData NitroData { get; set; }
	CarData BaseCarData { get; set; }
	CarModel CarModel { get; set; }

	int RemainingNitroUses { get; set; }

	void OverrideCarModelValues( CarModel p_model );

	float GetUpgradeValue( UpgradeType p_type );

	void SetUpgradeValues( List<float> p_values );

	//Speed
	float GetCurrentSpeed( CarEngine p_engine );
	float GetCurrentSpeedKPH( CarEngine p_engine );
	float GetNormalizedSpeed( CarEngine p_engine );
	float GetCurrentSpeedKPHMasked( CarEngine p_engine );
	
	float GetCarMaxSpeed();
	float GetCarMaxSpeedKPH();
	float GetCarZeroToMax();


	//Acceleration
	float GetSteeringAccelFactor();
	float GetDriftingAccelFactor();
	AnimationCurve GetGearCurve();

	//Friction and Braking
	float GetBrakingSpeedThreshold();
	float GetBrakingForce();
	float GetLesserBrakingForce();

	//Turning
	AnimationCurve GetTurningCurve();
	float GetSpeedThreshold();
	float GetTurningStrength( CarEngine p_engine );
	float GetMaxTurningStrength();

	//Curve forces
	float GetRelativeCurveForce();

	//Collisions
	float GetMultiplierOnCollisionFromTheBack();

	//Nitro
	AnimationCurve GetNitroAccelerationCurve();
	float GetMaxSpeedWithNitroKPH();
	float GetNitroMaxSpeedKPH();
	float GetNitroZeroToMax();
	float GetNitroStabilizationSpeed();
	float GetNitroDuration();
	int GetNitroUses();

	float GetMaxFuel();
	
	void SetCarModel( CarModel p_carModel );
}
