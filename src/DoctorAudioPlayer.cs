/*
 * Gives UI events a component that plays audio groups by name. The toggle handlers play their
 * fixed sound only when the toggle turns on.
 */
using UnityEngine;

public class DoctorAudioPlayer : MonoBehaviour
{
    public void Play(string p_group)
    {
        Branevia.DoctorAudio.DoctorAudio.Play(p_group);
    }

    public void PlayToggleSound(bool p_value)
    {
        // Turning off plays nothing.
        if (!p_value)
        {
            return;
        }
        Branevia.DoctorAudio.DoctorAudio.Play("sfx_ui_buttonselect");
    }

    public void PlayToggleUpgradeSound(bool p_value)
    {
        if (!p_value)
        {
            return;
        }
        Branevia.DoctorAudio.DoctorAudio.Play("sfx_ui_buttonupgrades");
    }
}
