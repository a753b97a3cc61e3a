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
		// Shake angle is capped at speed 60; with intensity 10 the maximum is 0.6 degrees.
		float num = Mathf.Min(Speed, 60f) * (Intensity / 1000f);
		if (num > 0f)
		{
			base.transform.localRotation = Quaternion.Euler(new Vector3(Random.Range(0f - num, num), 0f, Random.Range(0f - num, num)));
		}
		else
		{
			base.transform.localRotation = Quaternion.identity;
		}
	}
}
