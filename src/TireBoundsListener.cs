using System;
using UnityEngine;

/// <summary>
/// Watches where a car's tyres are across the road and tells when they go onto the curb (the outer
/// tyres past the road's edge) or the dirt (the car's centre past it).
/// </summary>
public class TireBoundsListener : MonoBehaviour
{
	public Action<bool, bool> onTireChanged;

	public bool InsideCurb { get; private set; }

	public bool InsideDirt { get; private set; }

	public void UpdateBounds(float p_lateralOffset, float p_carWidth)
	{
		float roadHalfWidth = CarLateralController.MinimumMaxOffset;
		bool insideDirt = Mathf.Abs(p_lateralOffset) > roadHalfWidth;
		bool insideCurb = !insideDirt && Mathf.Abs(p_lateralOffset) + p_carWidth * 0.5f > roadHalfWidth;
		if (insideDirt != InsideDirt || insideCurb != InsideCurb)
		{
			InsideDirt = insideDirt;
			InsideCurb = insideCurb;
			onTireChanged.SafeCall(insideCurb, insideDirt);
		}
	}
}
