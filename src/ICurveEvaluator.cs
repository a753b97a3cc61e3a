/*
 * Evaluates points and tangents on a curve by percent offset and exposes its reference car.
 */
using UnityEngine;

public interface ICurveEvaluator
{
	Vector3 GetPointAtCurvePercentOffset( float p_offset );
	Vector3 GetTangentAtCurvePercentOffset( float p_offset );

	Transform GetTransform();

	float GetCurrentPercent();

	BaseCar ReferenceCar { get; }
	bool IsInitialized { get; }
}
