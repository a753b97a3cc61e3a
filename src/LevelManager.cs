/*
 * Loads a LevelData asset from Resources by level name and pushes its spline, race data,
 * environment animation and backgrounds into the application singletons. ExecuteInEditMode makes
 * it run in the editor too. Load stores the asset and then applies it; LoadCurrent applies the
 * stored asset again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelManager : MonoBehaviour {
   [SerializeField]
   private LevelData m_data = null;
   public float MinimapScale;
   public float MinimapRotation = 0.0f;
   private string m_path;

   public LevelData Data { get { return m_data; } }

   public void Load(string p_level) {
      // Load("desert") gives "LevelData/desert_level", a path relative to a Resources folder and
      // without a file extension.
      m_path = string.Format( "LevelData/{0}_level", p_level );
      LevelData data = Resources.Load( m_path ) as LevelData;
      if (data != null) {
         SetLevelData(data);
         SetInfo();
      } else {
         Debug.LogError( string.Format( "Couldn't find LevelData from Resources path={0}", m_path ) );
      }
   }

   /// <summary>
   /// Assumes m_data is set; both callers check this first.
   /// </summary>
   private void SetInfo() {
      RRApplication.Instance.Spline.SetSpline( m_data.Spline );
      RRApplication.Instance.RaceDataManager.Data = m_data.GameplayData;
      RRApplication.Instance.Environment.SetAnimation( m_data.EnvironmentAnimationClip );
      RRApplication.Instance.Environment.SetBackground( m_data.DayTexture, m_data.NightTexture, m_data.AlphaTexture );
   }

   public void SetLevelData(LevelData p_data) {
      m_data = p_data;
      MinimapRotation = p_data.MinimapRotation;
      MinimapScale = p_data.MinimapScale;
   }

   public void Clear() {
      RRApplication.Instance.Spline.Clear();
      RRApplication.Instance.RaceDataManager.Clear();
      RRApplication.Instance.Environment.Clear();
   }

   /// <summary>
   /// Clears the previous spline, race data and environment before applying the stored data again.
   /// </summary>
   public void LoadCurrent() {
      if (m_data != null) {
         Clear();
         SetInfo();
      }
   }

   internal void SetGameplayData(RaceData gameData) {
      
   }
}
