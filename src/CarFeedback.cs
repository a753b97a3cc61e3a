/*
 * Shakes this transform's local x and z rotation randomly by up to min(Speed, 60) times
 * Intensity/1000 degrees. For example, Speed 30 with Intensity 10 gives ±0.3°.
 */
using UnityEngine;

public class CarFeedback : MonoBehaviour
{
	[HideInInspector]
	public float Speed;

	public float Intensity = 10f;

	private void Start()
	{
	}

	private void Update()
	{
		float shakeAngle = Mathf.Min(Speed, 60f) * (Intensity / 1000f);
		if (shakeAngle > 0f)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(Random.Range(-shakeAngle, shakeAngle), 0f, Random.Range(-shakeAngle, shakeAngle)));
		}
		else
		{
			transform.localRotation = Quaternion.identity;
		}
	}
}
