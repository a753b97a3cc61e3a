using System.Collections;
using Branevia.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes by their EProjectScene (a race by its own scene), after the delay given; the loading screen scene
/// is shown between the two unless asked otherwise.
/// </summary>
public static class LoadingManager
{
	public static void LoadScene(EProjectScene p_scene, float p_delay = 0f, bool p_showLoadingScreen = true)
	{
		CoroutineTools.Invoke(() => LoadSceneCR(p_scene, p_delay, p_showLoadingScreen));
	}

	private static IEnumerator LoadSceneCR(EProjectScene p_scene, float p_delay, bool p_showLoadingScreen)
	{
		if (p_delay > 0f)
		{
			yield return new WaitForSeconds(p_delay);
		}
		if (p_showLoadingScreen)
		{
			SceneManager.LoadScene(EProjectScene.Loading.GetSceneName());
			yield return null;
		}
		SceneManager.LoadScene(SceneName(p_scene));
	}

	/// <summary>A race is the scene named after it, as GameManager and GetCurrentScene read it back; "game" when none is chosen.</summary>
	private static string SceneName(EProjectScene p_scene)
	{
		return p_scene == EProjectScene.Game && StaticData.Race != null ? StaticData.Race.ItemId : p_scene.GetSceneName();
	}
}
