/*
 * Maps each EProjectScene to its scene name through a dictionary filled once in the static
 * constructor. GetSceneName looks up the name, and a value missing from the map throws
 * KeyNotFoundException. GetCurrentScene does the reverse lookup from the loaded scene's name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ProjectSceneExtensionMethods {
   private static Dictionary<EProjectScene, string> m_stringMap;

   static ProjectSceneExtensionMethods() {
      m_stringMap = new Dictionary<EProjectScene, string>();
      // InvalidScene shares the name "title" with Title; GetCurrentScene reports that name as Title.
      m_stringMap.Add( EProjectScene.InvalidScene, "title" );
      m_stringMap.Add( EProjectScene.Title, "title" );
      m_stringMap.Add( EProjectScene.Map, "map" );
      m_stringMap.Add( EProjectScene.Loading, "loading" );
      m_stringMap.Add( EProjectScene.Game, "game" );
      m_stringMap.Add( EProjectScene.Credits, "credits" );
      m_stringMap.Add( EProjectScene.Congratulations, "congratulations" );
      m_stringMap.Add( EProjectScene.BarryEasterEgg, "easter_egg" );
      m_stringMap.Add(EProjectScene.GameOver, "game_over");
   }

   public static string GetSceneName(this EProjectScene p_scene) {
      return m_stringMap[p_scene];
   }

   /// <summary>
   /// ContainsValue matches case exactly, while the loop ignores case, so "Map" fails the first
   /// check. Any name that does not match exactly falls through to Game; "game_over" returns
   /// GameOver.
   /// </summary>
   public static EProjectScene GetCurrentScene() {
      string currentSceneName = Application.loadedLevelName;

      if (m_stringMap.ContainsValue( currentSceneName )) {
         foreach (KeyValuePair<EProjectScene, string> pair in m_stringMap) {
            if (pair.Key != EProjectScene.InvalidScene && pair.Value.Equals( currentSceneName, System.StringComparison.InvariantCultureIgnoreCase )) {
               return pair.Key;
            }
         }
      }

      return EProjectScene.Game;
   }
}
