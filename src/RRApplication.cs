/*
 * Serves as the race scene's single root object. The first instance registers itself as Instance
 * and creates every race manager component under its own transform. The rest of the setup waits
 * until the spline finishes baking: grid, player car, enemy cars, game start and speech UI.
 * onInitializationComplete handlers then run once, the delegate is cleared and Initialized becomes
 * true. Confirmation clicks reset time, report a retry or quit event and load the game or map
 * scene.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class RRApplication : MonoBehaviour
{
    public static RRApplication Instance;

    /// <summary>
    /// Copied into Application.targetFrameRate in Awake, where Unity treats -1 as the platform
    /// default.
    /// </summary>
    public int TargetFrameRate = -1;

    /// <summary>
    /// Invoked once at the end of InitializeAfterBake and then set to null, so handlers added after
    /// that point never run.
    /// </summary>
    public System.Action onInitializationComplete;

    public GridPositioningCalculator GridPositioner { get; private set; }
    public RubberBandingManager RubberBanding { get; private set; }
    public GlobalConfiguration Configuration { get; private set; }
    public CarModelManager CarModelManager { get; private set; }
    public RaceDataManager RaceDataManager { get; private set; }
    public EnvironmentManager Environment { get; private set; }
    public EnemyCarManager EnemyCars { get; private set; }
    public ResourceMapper Resources { get; private set; }
    public UpgradeManager Upgrades { get; private set; }
    public SplineManager Spline { get; private set; }
    public ObjectPool PropPool { get; private set; }
    public AudioManager Audio { get; private set; }
    public InputHandler Input { get; private set; }
    public LevelManager Level { get; private set; }
    public TrackManager Track { get; private set; }
    public GameManager Game { get; private set; }
    public UIManager UI { get; private set; }
    public UIInitializationHelper UIInitHelper { get; private set; }
    public CameraModeController CameraMode { get; private set; }

    public bool Initialized { get; private set; }

    //---------------------------------------------------------------------------------------------

    private void Awake()
    {
        // A second copy destroys only this component, not its GameObject, and creates no managers.
        if (RRApplication.Instance != null)
        {
            GameObject.Destroy(this);
            return;
        }
        RRApplication.Instance = this;

        CreateManagers();

        Application.targetFrameRate = TargetFrameRate;

        // Once the current UTC time passes a fixed start moment, the easter egg is queued to run
        // when initialization completes.
        DateTime now = DateTime.UtcNow;
        DateTime easterEggStartDate = new DateTime( 2015, 10, 28, 0, 0, 0 );

        if( now > easterEggStartDate )
        {
            onInitializationComplete += ActivateEasterEgg;
        }
        
    }

    private void ActivateEasterEgg()
    {
        // Unsubscribes itself before touching the UI, so it runs at most once per subscription.
        onInitializationComplete -= ActivateEasterEgg;

        // Shown only when the child exists under the in-game UI and the loaded level name matches
        // ignoring case.
        Transform easterEgg = UI.IngameUITransform.Find("EasterEggHeart");

        if( Application.loadedLevelName.Equals("san_francisco_01", StringComparison.OrdinalIgnoreCase) && easterEgg != null )
        {
            easterEgg.gameObject.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        // Clears the static only for the registered instance, so destroying a rejected duplicate
        // leaves the real one reachable.
        if (RRApplication.Instance == this)
        {
            RRApplication.Instance = null;
        }
    }

    private void CreateManagers()
    {
        // Reuses an existing AudioManager singleton if there is one and creates a new component
        // otherwise.
        this.Audio = AudioManager.Instance ?? ComponentFactory<AudioManager>.Get(this.transform);
        this.Game = ComponentFactory<GameManager>.Get(this.transform);
        this.PropPool = ComponentFactory<ObjectPool>.Get(this.transform);
        this.Track = ComponentFactory<TrackManager>.Get(this.transform);
        this.UI = ComponentFactory<UIManager>.Get(this.transform);
        this.EnemyCars = ComponentFactory<EnemyCarManager>.Get(this.transform);
        this.Spline = ComponentFactory<SplineManager>.Get(this.transform);
        this.Input = ComponentFactory<InputHandler>.Get(this.transform);
        this.Configuration = ComponentFactory<GlobalConfiguration>.Get(this.transform);
        this.RaceDataManager = ComponentFactory<RaceDataManager>.Get(this.transform);
        this.CarModelManager = ComponentFactory<CarModelManager>.Get(this.transform);
        this.RubberBanding = ComponentFactory<RubberBandingManager>.Get(this.transform);
        this.Level = ComponentFactory<LevelManager>.Get(this.transform);
        this.Environment = ComponentFactory<EnvironmentManager>.Get(this.transform);
        this.Upgrades = ComponentFactory<UpgradeManager>.Get(this.transform);
        this.Resources = ComponentFactory<ResourceMapper>.Get(this.transform);
        this.CameraMode = ComponentFactory<CameraModeController>.Get(this.transform);
        this.UIInitHelper = ComponentFactory<UIInitializationHelper>.Get(this.transform);
        // The grid calculator is a plain object, not a component, and is initialized later in
        // InitializeAfterBake.
        this.GridPositioner = new GridPositioningCalculator();

        // ExecuteInEditMode also runs Awake in the editor, and spline cars are set up only in play
        // mode.
        if (Application.isPlaying)
        {
            this.EnemyCars.InitSplineCars();
        }
                
        // Everything that needs the baked curve is deferred to InitializeAfterBake.
        this.Spline.onCurveFinishedBaking += InitializeAfterBake;

        // Requires a StandaloneInputModule on this same GameObject, otherwise GetComponent returns
        // null and this line throws.
        GetComponent<StandaloneInputModule>().enabled = false;
    }

    internal void InitializeAfterBake( BakedCurve p_curve )
    {
        // Cars are set up after the grid calculator, and StartGame runs only after both the player
        // and enemy cars are initialized.
        this.GridPositioner.Initialize();
        this.Game.InitializePlayerCar();
        this.EnemyCars.Initialize();
        this.Game.StartGame();

        this.UI.Speech.Initialize();

        // Handlers run before Initialized is set, so inside them Initialized still reads false.
        onInitializationComplete.SafeCall();
        this.onInitializationComplete = null;

        this.Initialized = true;
    }

    internal void OnConfirmationClick( ConfirmationType p_type ) {
        // Time is reset for every confirmation type, and any type other than Retry or Quit does
        // nothing further.
        TimeManager.Reset();
        switch (p_type) {
            case ConfirmationType.Retry:
                SocialManager.Instance.ReportEvent(EventsDataHolder.GetRetryDuringRaceEventID(), 1);
                Game.RetryOrQuitGame();
                LoadingManager.LoadScene(EProjectScene.Game, 0f, false);
                break;
            case ConfirmationType.Quit:
                SocialManager.Instance.ReportEvent(EventsDataHolder.GetQuitDuringRaceEventID(), 1);
                Game.RetryOrQuitGame();
                LoadingManager.LoadScene(EProjectScene.Map, 0f, false);
                break;
        }
    }
}
