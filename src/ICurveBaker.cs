using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns a set of transforms into a baked curve that can be sampled later.
/// </summary>
public interface ICurveBaker
{
	/// <summary>
	/// Holds the logic to bake a new curve.
	/// </summary>
	BakedCurve Bake( Transform p_curveParent );

	/// <summary>
	/// Returns the baked points.
	/// </summary>
	/// <returns>The baked points.</returns>
	List<Vector3> GetBakedPoints();
}
