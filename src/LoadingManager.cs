using System.Collections;
using Branevia.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes by their EProjectScene, after the delay given; the loading screen scene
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
		SceneManager.LoadScene(p_scene.GetSceneName());
	}
}
