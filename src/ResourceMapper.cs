/*
 * Holds asset references that the scene's other code reads through the static Instance. Awake sets
 * Instance, and OnDestroy clears it only while it still points to this object. The car model list
 * comes from the inspector field or, failing that, is loaded by name on first access and kept in
 * the field.
 */
using System;
using UnityEngine;

/// <summary>
/// The shared assets of a scene: car data, collision data, car list, sounds and prefabs.
/// </summary>
public class ResourceMapper : MonoBehaviour
{
    private const string c_carModelListAsset = "CarModelDataList";

    [Serializable]
    public class ParticlePrefabs
    {
        public GameObject FrontalCollisionParticle;
        public GameObject LateralCollisionParticle;
    }

    [Serializable]
    public class MinimapPrefabList
    {
        public GameObject PlayerPrefab;
        public GameObject EnemyPrefab;
    }

    public static ResourceMapper Instance { get; private set; }

    public CarData BasePlayerData = new CarData();
    public CollisionData PlayerCollisionData = new CollisionData();
    public CollisionData EnemyCollisionData = new CollisionData();
    public CarMotorSoundsDataList MotorSoundsData = new CarMotorSoundsDataList();
    public ParticlePrefabs Particles = new ParticlePrefabs();
    public MinimapPrefabList MinimapPrefabs = new MinimapPrefabList();
    public GameObject ImageFlasherPrefab;

    [SerializeField]
    private CarModelDataList m_carModelList;

    /// <summary>
    /// Read from the content asset when the scene gives none.
    /// </summary>
    public CarModelDataList CarModelList
    {
        get
        {
            if (m_carModelList == null)
            {
                // A failed load leaves the field null, so the next access tries again.
                m_carModelList = Resources.Load<CarModelDataList>(c_carModelListAsset);
            }
            return m_carModelList;
        }
    }

    private void Awake()
    {
        // The instance that wakes last replaces any earlier one.
        Instance = this;
    }

    private void OnDestroy()
    {
        // Keeps an older instance's destruction from clearing a newer instance.
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
