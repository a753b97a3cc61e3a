namespace Branevia.HorizonChase.UINavigation.Context
{
    /// <summary>
    /// Names a UINavContext, so the manager can switch to it.
    /// </summary>
    public enum UINavContextId
    {
        None,
        WorldMap,
        PopupGeneric,
        RaceSelection,
        RaceSelectionTwoRaces,
        RaceSelectionBonus,
        RaceSelectionTutorial,
        RaceSelectionEvent,
        CarSelection,
        InputSelection,
        Hud,
        Pause,
        Confirmation,
        Results,
        OutOfFuel,
        Options,
        Language,
        UnlockPopup
    }
}
