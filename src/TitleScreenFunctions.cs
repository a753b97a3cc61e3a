/*
 * Plays the start sound and asks the loading manager to load the map scene after the given delay.
 */
using UnityEngine;
using Branevia.DoctorAudio;

public class TitleScreenFunctions : MonoBehaviour
{
    public void LoadMapDelayed(float p_delay)
    {
        DoctorAudio.Play("sfx_ui_touchtostart");
        LoadingManager.LoadScene(EProjectScene.Map, p_delay);
    }
}
