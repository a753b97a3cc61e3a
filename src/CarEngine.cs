/*
 * Extends the base engine with four sub-engines created in Initiate and updated after the base
 * each frame. The traction (reverse) engine's speed is subtracted from the main speed, while the
 * nitro, slope and drift speeds form an auxiliary sum. CurrentSpeed adds that sum to the main
 * speed and clamps the result between 0 and the larger of the normal and nitro top speeds, in
 * units per second. Running out of fuel without nitro ramps the top speed to zero and, after the
 * car stands still long enough, kills the engine. SetController must come before any speed, nitro
 * or braking query.
 */
using System;
using UnityEngine;

public class CarEngine : Engine
{
	protected float m_auxiliarySpeeds;

	private bool m_nitro;

	private float m_brakingSpeedThreshold;

	private float m_lesserBrakingForce;

	private float m_outOfFuelTimer;

	private float m_outOfFuelStoppingTimer;

	private bool m_engineDead;

	protected BaseCar m_controller;

	public Action OnOutOfFuel;

	private float m_outOfFuelDelay = 1.5f;

	private float m_outOfFuelStoppingDuration = 12f;

	public override float CurrentSpeed
	{
		get
		{
			// Once dead, speed stays at 0; no code here clears m_engineDead.
			if (m_engineDead)
			{
				return 0f;
			}
			return Mathf.Clamp(m_currentSpeed + m_auxiliarySpeeds, 0f, Mathf.Max(m_controller.PropertyManager.GetCarMaxSpeedKPH() * KPH_TO_UNITS_PER_SECOND, m_controller.PropertyManager.GetMaxSpeedWithNitroKPH() * KPH_TO_UNITS_PER_SECOND));
		}
	}

	public DriftEngine DriftTractionEngine { get; private set; }

	public TractionEngine ReverseEngine { get; private set; }

	public SlopeEngine SlopeController { get; private set; }

	public NitroEngine BoostEngine { get; private set; }

	public BaseCar Controller => m_controller;

	public bool IsNitroOn
	{
		get
		{
			return m_nitro;
		}
		set
		{
			m_nitro = value;
			BoostEngine.Nitro(value);
		}
	}

	/// <summary>
	/// Top speed falls linearly as the stop timer runs: 6 s into the 12 s duration gives half of
	/// m_maxSpeed, and 12 s gives zero.
	/// </summary>
	public override float InternalMaxSpeed => Mathf.Lerp(m_maxSpeed, 0f, m_outOfFuelStoppingTimer / m_outOfFuelStoppingDuration);

	public override bool IsAccelerating
	{
		get
		{
			return base.IsAccelerating;
		}
		set
		{
			bool wasAccelerating = m_isAccelerating;
			m_isAccelerating = value;
			// Only a false-to-true change runs the start hooks, so repeated true assignments do
			// not restart acceleration.
			if (!wasAccelerating && value)
			{
				OnStartAccelerating();
				ReverseEngine.RefreshGears();
			}
		}
	}

	public override float BrakingForce
	{
		get
		{
			// The checks run in order. Out of fuel without nitro always uses the lesser force, and
			// a zero threshold disables the split. Otherwise, with a 50 KPH threshold, 80 KPH
			// brakes with the full force and 30 KPH with the lesser one.
			if (OutOfFuel && !Controller.IsNitroOn)
			{
				return m_lesserBrakingForce;
			}
			if (m_brakingSpeedThreshold == 0f)
			{
				return base.BrakingForce;
			}
			return (CurrentSpeedKPH > m_brakingSpeedThreshold) ? m_brakingForce : m_lesserBrakingForce;
		}
	}

	public bool IsBrakeLightOn
	{
		get
		{
			if (CurrentSpeedKPH == 0f)
			{
				return true;
			}
			return !IsAccelerating;
		}
	}

	public CarEngine(float p_maxSpeed, float p_zeroToMax, AnimationCurve p_gearCurve, float p_brakeForce)
		: base(p_maxSpeed, p_zeroToMax, p_gearCurve, p_brakeForce)
	{
	}

	protected override void Initiate()
	{
		base.Initiate();
		ReverseEngine = new TractionEngine(this);
		BoostEngine = new NitroEngine(this);
		SlopeController = new SlopeEngine(this, 50f, 50f, 3f, AnimationCurve.Linear(0f, 0f, 1f, 1f), 500f);
		DriftTractionEngine = new DriftEngine(this);
		// The fuel stop countdown starts at the 1.5 s delay.
		m_outOfFuelTimer = m_outOfFuelDelay;
		SetTerrainData(RRApplication.Instance.Track.BaseTerrainFrictionData);
	}

	protected override void CalculateSpeed()
	{
		// Clamped before the base step because UpdateEngine subtracts reverse speed and can leave
		// the main speed negative.
		m_currentSpeed = Mathf.Max(m_currentSpeed, 0f);
		base.CalculateSpeed();
		if (OutOfFuel && !Controller.IsNitroOn)
		{
			m_outOfFuelStoppingTimer = Mathf.Min(m_outOfFuelStoppingTimer + TimeManager.deltaTime, m_outOfFuelStoppingDuration);
			// The engine dies only after speed has stayed at or below zero for the full delay; any
			// movement re-arms the delay.
			if (CurrentSpeed <= 0f)
			{
				m_outOfFuelTimer -= TimeManager.deltaTime;
				if (!m_engineDead && m_outOfFuelTimer <= 0f)
				{
					OnOutOfFuel.SafeCall();
					m_engineDead = true;
				}
			}
			else
			{
				m_outOfFuelTimer = m_outOfFuelDelay;
			}
		}
		else
		{
			// Getting fuel back or turning nitro on cancels the top-speed ramp, and the accel
			// timer is updated only when a ramp had actually begun.
			float outOfFuelStoppingTimer = m_outOfFuelStoppingTimer;
			m_outOfFuelStoppingTimer = 0f;
			if (outOfFuelStoppingTimer != 0f)
			{
				UpdateAccelTimer();
			}
		}
	}

	public void SetLesserBrakingValues(float p_brakingSpeedThreshold, float p_lesserBrakingForce)
	{
		m_brakingSpeedThreshold = p_brakingSpeedThreshold;
		m_lesserBrakingForce = p_lesserBrakingForce;
	}

	public void SetNitroData(NitroEngineData p_nitroEngineData)
	{
		m_controller.PropertyManager.NitroData = p_nitroEngineData;
		UpdateNitroData();
	}

	public void SetTerrainData(FrictionDebuffData p_data)
	{
		ReverseEngine.OverwriteEngine(p_data);
	}

	public void UpdateNitroData()
	{
		BoostEngine.OverwriteEngine(m_controller.PropertyManager.GetNitroMaxSpeedKPH(), m_controller.PropertyManager.GetNitroZeroToMax(), m_controller.PropertyManager.GetNitroAccelerationCurve(), m_controller.PropertyManager.GetNitroStabilizationSpeed());
	}

	public void UpdateDriftingData(FrictionDebuffData p_data)
	{
		DriftTractionEngine.OverwriteEngine(p_data);
	}

	public void UpdateSlopeData()
	{
		SlopeEngineData slopeData = m_controller.PropertyManager.SlopeData;
		SlopeController.SetupSlope(slopeData.MaxSpeedUphillKPH, slopeData.MaxSpeedDownhillKPH, slopeData.TimeUntilMaxSpeed, slopeData.AccelerationCurve, slopeData.BrakeForce);
	}

	public override void UpdateEngine()
	{
		base.UpdateEngine();
		ReverseEngine.UpdateEngine();
		BoostEngine.UpdateEngine();
		SlopeController.UpdateEngine();
		DriftTractionEngine.UpdateEngine();
		// Each frame's reverse speed is taken out of the main speed for good, while the auxiliary
		// sum is recomputed fresh every frame.
		m_currentSpeed -= ReverseEngine.CurrentSpeed;
		m_auxiliarySpeeds = BoostEngine.CurrentSpeed + SlopeController.CurrentSpeed + DriftTractionEngine.CurrentSpeed;
	}

	public override void ApplySpeedBoostKPH(float p_boost)
	{
		ApplySpeedBoost(p_boost * KPH_TO_UNITS_PER_SECOND);
		if (m_controller.IsNitroOn)
		{
			BoostEngine.OverrideSpeed(0f);
		}
	}

	internal void SetController(BaseCar p_baseCar)
	{
		m_controller = p_baseCar;
	}

	internal void BreakNitro()
	{
		if (m_controller.IsNitroOn)
		{
			BoostEngine.OverrideSpeed(0f);
		}
	}
}
