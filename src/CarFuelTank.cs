/*
 * Tracks one car's fuel. UpdateFuel drains it each frame while the engine accelerates, faster
 * during nitro; the collision methods remove fixed amounts; and RegainFuel adds a tenth of
 * capacity. Every change is clamped between 0 and capacity. After a loss, OnFuelLow and
 * OnOutOfFuel each fire once until RegainFuel re-arms them. Nothing drains per frame until
 * SetEngine supplies an engine.
 */
using System;
using UnityEngine;

public class CarFuelTank
{
	private CarEngine m_engine;

	private GlobalConfiguration m_configRef;

	private float m_tankCapacity;

	private float m_currentFuelLevel;

	private float m_regainAmount;

	private bool m_lowFuelWarned;

	private bool m_outOfFuelWarned;

	public Action OnFuelLow;

	public Action OnOutOfFuel;

	public Action OnFuelRegain;

	public float FuelLevel => m_currentFuelLevel;

	public float FuelLevelNormalized => m_currentFuelLevel / m_tankCapacity;

	public CarFuelTank(float p_tankCapacity)
	{
		// Example: a capacity of 80 gives refills of 8 and a full tank at the start.
		m_regainAmount = p_tankCapacity * 0.1f;
		m_tankCapacity = (m_currentFuelLevel = p_tankCapacity);
		m_configRef = RRApplication.Instance.Configuration;
	}

	public void SetEngine(CarEngine p_engine)
	{
		m_engine = p_engine;
	}

	public void UpdateFuel()
	{
		if (m_engine != null)
		{
			// No drain while coasting. With a rate of 2 and a nitro factor of 3, one second of
			// nitro burns 6 units.
			float depletionRate = (m_engine.IsAccelerating ? m_configRef.FuelDepletionRate : 0f);
			if (m_engine.IsNitroOn)
			{
				depletionRate *= m_configRef.FuelNitroDepletionFactor;
			}
			m_currentFuelLevel = Mathf.Max(m_currentFuelLevel - depletionRate * TimeManager.deltaTime, 0f);
			CheckLowFuel();
			CheckOutOfFuel();
		}
	}

	public void LosePropCollisionFuel()
	{
		float propCollisionFuelLoss = RRApplication.Instance.Configuration.PropCollisionFuelLoss;
		m_currentFuelLevel = Mathf.Max(m_currentFuelLevel - propCollisionFuelLoss, 0f);
		CheckLowFuel();
		CheckOutOfFuel();
	}

	public void LoseCarCollisionFuel()
	{
		float carCollisionFuelLoss = RRApplication.Instance.Configuration.CarCollisionFuelLoss;
		m_currentFuelLevel = Mathf.Max(m_currentFuelLevel - carCollisionFuelLoss, 0f);
		CheckLowFuel();
		CheckOutOfFuel();
	}

	public void RegainFuel()
	{
		m_currentFuelLevel = Mathf.Min(m_currentFuelLevel + m_regainAmount, m_tankCapacity);
		// Refuelling after empty re-arms both warnings; after a low warning, refuelling above the low
		// threshold re-arms it.
		if (m_outOfFuelWarned)
		{
			OnFuelRegain.SafeCall();
			m_outOfFuelWarned = false;
			m_lowFuelWarned = false;
		}
		if (m_lowFuelWarned && FuelLevelNormalized > m_configRef.FuelLowThreshold)
		{
			OnFuelRegain.SafeCall();
			m_lowFuelWarned = false;
		}
	}

	public void TutorialLowFuel()
	{
		// Sets fuel to 20% of capacity and raises the low warning if that is at or below the
		// threshold and not yet warned; the empty check is not run.
		m_currentFuelLevel = m_tankCapacity * 0.2f;
		CheckLowFuel();
	}

	private void CheckLowFuel()
	{
		if (!m_lowFuelWarned && FuelLevelNormalized <= m_configRef.FuelLowThreshold)
		{
			m_lowFuelWarned = true;
			OnFuelLow.SafeCall();
		}
	}

	private void CheckOutOfFuel()
	{
		if (!m_outOfFuelWarned && m_currentFuelLevel <= 0f)
		{
			m_outOfFuelWarned = true;
			OnOutOfFuel.SafeCall();
		}
	}
}
