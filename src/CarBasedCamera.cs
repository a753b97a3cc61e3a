using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-car offsets of the race camera, held on the camera object; a car without one keeps the
/// camera where it is.
/// </summary>
public class CarBasedCamera : MonoBehaviour
{
    [Serializable]
    public class CarOffset
    {
        public string CarId;
        public Vector3 Offset;
    }

    [SerializeField]
    private List<CarOffset> m_offsets = new List<CarOffset>();

    /// <summary>
    /// Moves the camera by the offset its CarBasedCamera holds for the car model.
    /// </summary>
    public static void ApplyOffset(Transform p_camera, CarModel p_model)
    {
        CarBasedCamera carBasedCamera = p_camera != null ? p_camera.GetComponent<CarBasedCamera>() : null;
        if (carBasedCamera == null)
        {
            return;
        }
        CarOffset carOffset = carBasedCamera.m_offsets.Find(o => o.CarId == p_model.ItemId);
        if (carOffset != null)
        {
            p_camera.localPosition = p_camera.localPosition + carOffset.Offset;
        }
    }
}
