using System;

/// <summary>
/// The tutorial pop-ups the player has acknowledged; the profile keeps them as one set of flags.
/// </summary>
[Flags]
public enum TutorialSteps
{
	None = 0,
	FirstClickedCity = 1,
	FinishedTutorialRace = 2,
	FirstBonusCity = 4,
	FirstGoldCity = 8
}
