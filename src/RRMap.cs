/*
 * Serves as the map scene's single root. The first instance registers itself, creates the map's
 * manager components and builds a lookup from race key to RaceUIData out of the inspector list. On
 * Start it triggers social login when the profile asks for it, initializes Facebook and requests
 * weather. GetCachedUIData is the static read path for that lookup and logs an error and returns
 * null when the map or the entry is missing.
 */
using System.Collections.Generic;

using UnityEngine;

using com.branevia.retroracers.model.item.game.race.ui;

public class RRMap : MonoBehaviour
{
	private static RRMap m_instance;

	public static RRMap Instance { get { return m_instance; } }

	public WorldMapView WorldMap { get; private set; }
    public ResourceMapper Resources { get; private set; }
    public GlobalConfiguration Configuration { get; private set; }
    public CameraModeController CameraMode { get; private set; }
    public UIInitializationHelper UIInitHelper { get; private set; }

    internal SpecialEventsManager SpecialEvents { get; private set; }
    internal F2PManager F2PManager { get; private set; }

	/// <summary>
	/// Each asset's name must contain "_ui", and its key is the text before the first occurrence,
	/// e.g. "race01_ui" gives "race01". A name without "_ui" makes Substring throw, and a repeated
	/// key makes Add throw.
	/// </summary>
	public List<RaceUIData> RaceUIDataCache;
	private Dictionary<string, RaceUIData> m_raceUiDataMap;

	public static RaceUIData GetCachedUIData(string p_raceId) {
		if(m_instance == null || !m_instance.m_raceUiDataMap.ContainsKey(p_raceId)) {
			Debug.LogError("[RRMap] Cached RaceUIData for race '" + p_raceId + "' not present. Check 'RaceUIDataCache' list in RRMap.");
			return null;
		}

		return m_instance.m_raceUiDataMap[p_raceId];
	}

    private void Awake()
    {
        if (RRMap.Instance != null)
        {
            // A duplicate removes only this component and skips Initialize.
            GameObject.Destroy(this);
            return;
        }

        RRMap.m_instance = this;

        this.Initialize();
    }

    private void OnDestroy()
    {
        if (RRMap.Instance == this)
        {
            RRMap.m_instance = null;
        }
    }

    private void Initialize() {
        // The world map is created with a null parent, unlike the other components, which are
        // created under this transform.
        this.WorldMap = ComponentFactory<WorldMapView>.Get(null);
        this.Resources = ComponentFactory<ResourceMapper>.Get(this.transform);
        this.Configuration = ComponentFactory<GlobalConfiguration>.Get(this.transform);
        this.CameraMode = ComponentFactory<CameraModeController>.Get(this.transform);
        this.UIInitHelper = ComponentFactory<UIInitializationHelper>.Get(this.transform);
        this.SpecialEvents = ComponentFactory<SpecialEventsManager>.Get(this.transform);
        this.F2PManager = ComponentFactory<F2PManager>.Get(this.transform);

        m_raceUiDataMap = new Dictionary<string, RaceUIData>();
        for(int i = 0 ; i < RaceUIDataCache.Count ; ++i) {
            RaceUIData uiData = RaceUIDataCache[ i ];
            string key = uiData.name.Substring(0, uiData.name.IndexOf("_ui"));
            m_raceUiDataMap.Add(key, uiData);
        }
    }

    private void Start() {
        if(UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin) {
            SocialManager.Instance.Authenticate(null);
        }

        FacebookManager.Instance.Init();
        RaceConditionsMapping.GetWeather(null);
    }
}
