/*
 * Exercises the telemetry pipeline from a scene component. Start launches a coroutine that submits
 * one event of each type through TelemetryService, one second apart, beginning with SessionStarted
 * and ending with SessionEnded. Each helper fills a builder with fixed sample values, builds the
 * event and submits it, so the data reaches Unity Analytics through the service's provider.
 * Submission results are not inspected; Debug.Log lines mark each step and the end of the run.
 */
using UnityEngine;
using System.Collections;
using Branevia.HorizonChase.Services;
using Branevia.HorizonChase.Telemetry.Model;
using Branevia.HorizonChase.Telemetry.Helper;

namespace Branevia.HorizonChase.Telemetry.Test
{
    /// <summary>
    /// Just a MonoBehaviour to run some scripted tests against Unity Analytics provider via Branevia.HorizonChase.Services.TelemetryService
    /// </summary>
    class TelemetryTests : MonoBehaviour
    {
        private void Start()
        {
			// Start runs once for this component, so each instance plays the sequence a single
			// time.
			StartCoroutine(RunTests());
        }

        /// <summary>
        /// Each wait uses scaled game time. Ten one-second waits and ten submissions make the run
        /// last about ten seconds.
        /// </summary>
        private IEnumerator RunTests()
        {
            Debug.Log("Telemetry tests initiating.");

            yield return new WaitForSeconds(1.0f);
            // This is the first SubmitEvent call, so it creates the TelemetryService GameObject
            // and its provider.
            SessionStarted();

			yield return new WaitForSeconds(1.0f);
			FirstRaceCompleted();

			yield return new WaitForSeconds(1.0f);
			RaceCompleted();

			yield return new WaitForSeconds(1.0f);
			RaceFailed();

			yield return new WaitForSeconds(1.0f);
			CupCompleted();

            yield return new WaitForSeconds(1.0f);
            CarUnlocked();

            yield return new WaitForSeconds(1.0f);
            UpgradeUnlocked();

            yield return new WaitForSeconds(1.0f);
			CupUnlocked();

            yield return new WaitForSeconds(1.0f);
			GameCompleted();

            yield return new WaitForSeconds(1.0f);
            SessionEnded();

            Debug.Log("Telemetry testing is done.");
        }

        //============================================================================
        // TEST METHODS
        //============================================================================

        private void SessionStarted()
		{
			Debug.Log("Submiting SessionStartedEvent...");

			// SessionStartedEvent has no fields, so the builder is used as is and the event is
			// sent with an empty parameter dictionary.
			SessionStartedEvent.SessionStartedEventBuilder l_builder = new SessionStartedEvent.SessionStartedEventBuilder();
			TelemetryService.SubmitEvent(l_builder.Build());
		}

        private void SessionEnded()
        {
            Debug.Log("Submiting SessionEndedEvent...");

            // Both builder fields are set, so the event's dictionary holds exactly these two
            // values.
            SessionEndedEvent.SessionEndedEventBuilder l_builder = new SessionEndedEvent.SessionEndedEventBuilder();
            l_builder.SessionGameplayTime = 300000;
            l_builder.SessionRaceCount = 40;
            TelemetryService.SubmitEvent(l_builder.Build());
        }

        private void UpgradeUnlocked()
        {
            Debug.Log("Submiting UpgradeUnlockedEvent...");

            // Builder fields can be set in any order; Build copies them all at once.
            UpgradeUnlockedEvent.UpgradeUnlockedEventBuilder l_builder = new UpgradeUnlockedEvent.UpgradeUnlockedEventBuilder();
            l_builder.GameRaceCount = 12;
            l_builder.RaceId = "san_francisco_01";
            l_builder.UpgradeId = "suspension";
            TelemetryService.SubmitEvent(l_builder.Build());
        }

        private void CarUnlocked()
        {
            Debug.Log("Submiting CarUnlockedEvent...");

            // Nothing checks ranges, so any int, such as this count of 1000, passes straight
            // through to the analytics call.
            CarUnlockedEvent.CarUnlockedEventBuilder l_builder = new CarUnlockedEvent.CarUnlockedEventBuilder();
            l_builder.CarId = "bliss";
            l_builder.GameRaceCount = 1000;
			l_builder.RaceId = "san_francisco_01";
            TelemetryService.SubmitEvent(l_builder.Build());
        }

        private void CupCompleted()
        {
            Debug.Log("Submiting CupCompletedEvent...");

            // Completed is sent by GetEventData as the string "Completed".
            CupCompletedEvent.CupCompletedEventBuilder l_builder = new CupCompletedEvent.CupCompletedEventBuilder();
            l_builder.CompletionType = TelemetryCompletionType.Completed;
            l_builder.CupId = "san_francisco";
            l_builder.CupRaceCount = 10;
            l_builder.CupTotalTime = 120000;
            TelemetryService.SubmitEvent(l_builder.Build());
        }

        private void CupUnlocked()
        {
            Debug.Log("Submiting CupUnlockedEvent...");

            // Every field is set, so none of the "Invalid" defaults reach the data.
            CupUnlockedEvent.CupUnlockedEventBuilder l_builder = new CupUnlockedEvent.CupUnlockedEventBuilder();
            l_builder.CupId = "san_francisco";
            l_builder.GameRaceCount = 10;
			l_builder.RaceId = "san_francisco_01";
            TelemetryService.SubmitEvent(l_builder.Build());
        }

        private void FirstRaceCompleted()
        {
            Debug.Log("Submiting FirstRaceCompletedEvent...");

            // These are the same sample values as in RaceCompleted below, so the two events differ
            // only in their name.
            FirstRaceCompletedEvent.FirstRaceCompletedEventBuilder l_builder = new FirstRaceCompletedEvent.FirstRaceCompletedEventBuilder();
            l_builder.CarId = "bliss";
            l_builder.GameRaceCount = 100;
            l_builder.GameTotalCoins = 30000;
            l_builder.PlayerPosition = 1;
            l_builder.RaceCoinsRatio = 1.0f;
			l_builder.RaceId = "san_francisco_01";
            l_builder.RaceRemainingFuel = 1.0f;
            l_builder.RaceTime = 60.0f;
            l_builder.RaceTimesPlayed = 1;
            l_builder.RaceUpgradesUsed = 255;
            TelemetryService.SubmitEvent(l_builder.Build());
        }

        private void GameCompleted()
        {
            Debug.Log("Submiting GameCompletedEvent...");

            // CompletedPro is sent as its enum name, just as Completed is in CupCompleted.
            GameCompletedEvent.GameCompletedEventBuilder l_builder = new GameCompletedEvent.GameCompletedEventBuilder();
            l_builder.CompletionType = TelemetryCompletionType.CompletedPro;
            l_builder.GameRaceCount = 71;
            l_builder.GameTotalCoins = 3000;
            l_builder.GameTotalTime = 9999999;
			TelemetryService.SubmitEvent(l_builder.Build());
		}

        private void RaceCompleted()
        {
            Debug.Log("Submiting RaceCompletedEvent...");

            // Mirrors FirstRaceCompleted field for field; Unity Analytics receives the same
            // parameters under the RaceCompleted name.
            RaceCompletedEvent.RaceCompletedEventBuilder l_builder = new RaceCompletedEvent.RaceCompletedEventBuilder();
            l_builder.CarId = "bliss";
            l_builder.GameRaceCount = 100;
            l_builder.GameTotalCoins = 30000;
            l_builder.PlayerPosition = 1;
            l_builder.RaceCoinsRatio = 1.0f;
			l_builder.RaceId = "san_francisco_01";
            l_builder.RaceRemainingFuel = 1.0f;
            l_builder.RaceTime = 60.0f;
            l_builder.RaceTimesPlayed = 1;
            l_builder.RaceUpgradesUsed = 255;
            TelemetryService.SubmitEvent(l_builder.Build());
        }

        private void RaceFailed()
        {
            Debug.Log("Submiting RaceFailedEvent...");

            // RaceFailedEvent has no position, time, coin ratio or fuel fields. RaceForfeit is set
            // to false explicitly, even though that is the builder default.
            RaceFailedEvent.RaceFailedEventBuilder l_builder = new RaceFailedEvent.RaceFailedEventBuilder();
            l_builder.CarId = "bliss";
            l_builder.GameRaceCount = 100;
            l_builder.GameTotalCoins = 30000;
			l_builder.RaceId = "san_francisco_01";
            l_builder.RaceTimesPlayed = 1;
            l_builder.RaceUpgradesUsed = 255;
            l_builder.RaceForfeit = false;
            TelemetryService.SubmitEvent(l_builder.Build());
        }
    }
}
