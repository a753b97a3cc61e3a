/*
 * Exposes scene changes as public methods, each passing an EProjectScene, a delay and false to
 * LoadingManager.LoadScene. GoToRace first resolves a race by name and records it before loading
 * the Game scene.
 */
using UnityEngine;
using com.branevia.retroracers.model.item.game.race;

public class LoadingAssist : MonoBehaviour {
   public void GoToMap(float p_delay = 0.0f) {
      LoadingManager.LoadScene(EProjectScene.Map, p_delay, false);
   }
   public void GoToCredits(float p_delay = 0.0f) {
      LoadingManager.LoadScene(EProjectScene.Credits, p_delay, false);
   }
   public void GoToCongratulations(float p_delay = 0.0f) {
      LoadingManager.LoadScene(EProjectScene.Congratulations, p_delay, false);
   }

   public void GoToRace(string p_name) {
      // An unknown name logs a warning and returns, without changing StaticData or loading
      // anything.
      Race race = GameItemContainer.Instance.GetGameItem<Race>( p_name );
      if (race == null) {
         Debug.LogWarning( "[LoadingAssist::GoToRace] Could not load the race provided (" + p_name + ")." );
         return;
      }
      // The race is stored in StaticData.Race and its cup is saved as the last played one before
      // the Game scene loads with no delay.
      StaticData.Race = race;
      UserProfilePersistence.Instance.SetLastPlayedCup(race.CupId);
      LoadingManager.LoadScene( EProjectScene.Game, 0.0f, false );
   }

   public void GoToGameOver(float p_delay = 0.0f) {
      LoadingManager.LoadScene(EProjectScene.GameOver, 0.0f, false);
   }

   public void LoadBarryEasterEgg(float p_delay) {
      LoadingManager.LoadScene(EProjectScene.BarryEasterEgg, p_delay, false);
   }
}
