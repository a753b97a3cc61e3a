/*
 * Receives the full list of track node positions in a single call.
 */
using UnityEngine;
using System.Collections.Generic;

public interface ITrackNodeSetter
{
	void SetAllNodePositions( List<Vector3> p_nodePositions);
}
