using UnityEngine;

/// <summary>
/// The race's UI: the in-game UI root and the controllers of its screens. The results open when
/// the race ends.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Paths of the views under the in-game UI.
    /// </summary>
    public static class ViewPath
    {
        public const string HUD = "HUD";
        public const string SpeechView = "Speech";
        public const string Pause = "Pause";
        public const string Confirmation = "Confirmation";
        public const string Controls = "Controls";
    }

    private const string INGAME_UI_NAME = "IngameUI";

    /// <summary>
    /// Null when the scene has no in-game UI.
    /// </summary>
    public Transform IngameUITransform { get; private set; }

    public HudController HUD { get; private set; }
    public SpeechController Speech { get; private set; }
    public ResultsRewardsController ResultsRewards { get; private set; }
    public PauseController Pause { get; private set; }
    public ConfirmationModalController Confirmation { get; private set; }
    public ControlsController Controls { get; private set; }

    private void Awake()
    {
        GameObject ingameUI = GameObject.Find(INGAME_UI_NAME);
        IngameUITransform = ingameUI != null ? ingameUI.transform : null;

        HUD = ComponentFactory<HudController>.Get(transform);
        Speech = ComponentFactory<SpeechController>.Get(transform);
        ResultsRewards = ComponentFactory<ResultsRewardsController>.Get(transform);
        Pause = ComponentFactory<PauseController>.Get(transform);
        Confirmation = ComponentFactory<ConfirmationModalController>.Get(transform);
        Controls = ComponentFactory<ControlsController>.Get(transform);
    }

    private void Start()
    {
        RRApplication.Instance.Game.onGameEnd += HandleGameEnd;
    }

    private void OnDestroy()
    {
        if (RRApplication.Instance != null && RRApplication.Instance.Game != null)
        {
            RRApplication.Instance.Game.onGameEnd -= HandleGameEnd;
        }
    }

    /// <summary>
    /// The game's end listeners run before the race is scored, so the results open a frame later,
    /// on the scored race.
    /// </summary>
    private void HandleGameEnd()
    {
        StartCoroutine(ShowResultsCR());
    }

    private System.Collections.IEnumerator ShowResultsCR()
    {
        yield return null;
        ResultsRewards.SetViewVisible(true);
    }
}
