/*
 * Plays the race or total-score shine sound for the current car, falling back to "fury" when no
 * car ID is set.
 */
using UnityEngine;

using Branevia.DoctorAudio;

public static class RRAudio
{
	public static void PlayRaceOrTotalScoreSound() {
        string carId = StaticData.CarId;
        if (string.IsNullOrEmpty(carId)) {
            carId = "fury";
        }
        DoctorAudio.Play("sfx_ui_race_totalscoreshine_" + carId, false);
    }
}
