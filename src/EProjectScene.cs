/// <summary>
/// The game's scenes; ProjectSceneExtensionMethods maps each to the name it is loaded by.
/// </summary>
public enum EProjectScene {
	InvalidScene,
	Title,
	Map,
	Loading,
	Game,
	Credits,
	Congratulations,
	BarryEasterEgg,
	GameOver
}
