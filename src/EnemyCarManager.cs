using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The opponents of a race: created on the track's curve with the scene, put on the grid in front
/// of the player once the curve is baked, let go when the race starts and updated every frame.
/// The car at the front of the grid gets the highest speed factor.
/// </summary>
public class EnemyCarManager : MonoBehaviour
{
	[SerializeField]
	private int m_enemyCount = 11;

	[SerializeField]
	private float m_minSpeedFactor = 0.9f;

	[SerializeField]
	private float m_maxSpeedFactor = 1.02f;

	[SerializeField]
	private CarData m_enemyData = new CarData();

	private List<EnemyCar> m_enemyCars = new List<EnemyCar>();

	public List<EnemyCar> EnemyCars => m_enemyCars;

	public int EnemyCarCount => m_enemyCars.Count;

	/// <summary>
	/// Creates each opponent with its curve position and view.
	/// </summary>
	public void InitSplineCars()
	{
		for (int i = 0; i < m_enemyCount; i++)
		{
			float share = (m_enemyCount <= 1) ? 0f : ((float)i / (m_enemyCount - 1));
			GameObject carObject = new GameObject("EnemyCar" + (i + 1));
			carObject.transform.SetParent(transform, false);
			GameObject curveObject = new GameObject("CurvePosition");
			curveObject.transform.SetParent(carObject.transform, false);
			EnemyCar car = new EnemyCar(curveObject.AddComponent<CurvePosition>(), m_enemyData, Mathf.Lerp(m_maxSpeedFactor, m_minSpeedFactor, share));
			GameObject viewObject = new GameObject("View");
			viewObject.transform.SetParent(carObject.transform, false);
			car.View = viewObject.AddComponent<EnemyCarTrackView>();
			m_enemyCars.Add(car);
		}
	}

	/// <summary>
	/// Gives each opponent its model and engine and puts it on its grid position, counted from 1 at
	/// the front; unlike the player's, an opponent's curve position is the car itself, so it needs no
	/// offset.
	/// </summary>
	public void Initialize()
	{
		RRApplication application = RRApplication.Instance;
		for (int i = 0; i < m_enemyCars.Count; i++)
		{
			EnemyCar car = m_enemyCars[i];
			CarModel model = application.CarModelManager.GetEnemyModel(i);
			if (model != null)
			{
				car.SetCarModel(model);
			}
			car.InitializeEngine();
			car.InitializeModel((model != null) ? model.ModelPrefab : null);
			car.Evaluator.Initialize(application.GridPositioner.GetSplinePercentageForPosition(i + 1, 0f), application.Resources.MinimapPrefabs.EnemyPrefab);
			car.ForceLateralOffset(application.GridPositioner.GetLateralOffsetForPosition(i + 1));
		}
		application.Game.onGameStart += HandleGameStart;
	}

	private void HandleGameStart()
	{
		RRApplication.Instance.Game.onGameStart -= HandleGameStart;
		for (int i = 0; i < m_enemyCars.Count; i++)
		{
			m_enemyCars[i].IsActive = true;
		}
	}

	private void Update()
	{
		if (RRApplication.Instance == null || !RRApplication.Instance.Initialized)
		{
			return;
		}
		for (int i = 0; i < m_enemyCars.Count; i++)
		{
			m_enemyCars[i].Update();
		}
	}

	private void LateUpdate()
	{
		if (RRApplication.Instance == null || !RRApplication.Instance.Initialized)
		{
			return;
		}
		for (int i = 0; i < m_enemyCars.Count; i++)
		{
			m_enemyCars[i].LateUpdate();
		}
	}
}
