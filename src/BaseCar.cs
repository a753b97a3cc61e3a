/*
 * Drives one race car's per-frame logic on top of a CarEngine, a lateral controller and a curve
 * position, and reacts to physics contacts with other cars. The constructor fills the property
 * manager and subscribes to the results screen. After that, View must be assigned (which wires
 * CarFeedback and the view's Controller), InitializeEngine called, and IsActive set true, which
 * starts lap timing and the lap and tire listeners. Update needs both engine and view. Each frame
 * it advances nitro, lateral motion, the engine, the brake light, race ranking and drift state.
 * Collided, CollidedStay and CollidedExit classify each car contact once, store its side in
 * _collisionMap, and apply per-frame effects from that side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseCar : IComparable<BaseCar>
{
	/// <summary>
	/// Raised from HandleLapChange with the new lap number, including laps past the race total.
	/// </summary>
	public Action<int> OnLapChange;

	/// <summary>
	/// Values stored in _collisionMap per colliding car: the side the other car was met on.
	/// </summary>
	protected const int _leftCollision = 0;

	protected const int _rightCollision = 1;

	protected const int _frontCollision = 2;

	protected const int _backCollision = 3;

	protected const int _unknownCollision = 4;

	/// <summary>
	/// Seconds of the current frontal contact. DoFrontCollision resets it to 0 and each
	/// ApplyFrontCollisionDebuff call grows it; it is the exponent that fades the speed penalty.
	/// </summary>
	protected float _frontalCollisionDuration;

	protected CarLateralController m_lateralController;

	protected LapTimeCounter m_lapTimeCounter;

	protected ICarTrackView m_trackView;

	protected CurvePosition m_curvePosition;

	protected CarFeedback m_carFeedback;

	protected CarEngine m_engine;

	/// <summary>
	/// Side recorded per colliding Collidable. It is set on enter, or on the first stay when no
	/// enter was seen, read on each stay, and removed on exit.
	/// </summary>
	protected Dictionary<Collidable, int> _collisionMap = new Dictionary<Collidable, int>();

	protected CarData m_data;

	/// <summary>
	/// Seconds of nitro left, counted down in UpdateNitro only while IsNitroOn.
	/// </summary>
	protected float m_nitroTimer;

	protected float m_lastNitroDuration;

	private bool m_isActive;

	protected bool m_lostControl;

	protected float m_lastLateralImpactSign;

	protected float m_curveTolerance;

	/// <summary>
	/// Seconds that m_driftTimerRunning has stayed set while DriftOnTolerance is enabled; Update
	/// compares it with DriftTimeTolerance.
	/// </summary>
	protected float m_driftTimer;

	protected bool m_driftTimerRunning;

	protected bool m_isDriftingFromTimer;

	protected bool m_isDriftingFromHardTurn;

	protected ICarPropertyManager m_propertyManager;

	protected bool m_isColliding;

	/// <summary>
	/// Cleared when results are shown, which makes IsAccelerating false whatever the engine
	/// reports.
	/// </summary>
	protected bool m_accelOverride = true;

	public Action<int> OnNitro;

	public Action<int> OnNitroEnd;

	public Action OnNitroFail;

	public int RacePosition { get; set; }

	public virtual bool IsInSight => true;

	public float DriftSpeedTolerance { get; set; }

	public float DriftTimeCurveTolerance { get; set; }

	public float DriftTimeStraightTolerance { get; set; }

	public virtual float DriftTimeTolerance => DriftTimeCurveTolerance;

	/// <summary>
	/// A car counts as drifting from any of three sources: the tolerance timer, a hard turn, or
	/// lost control.
	/// </summary>
	public bool IsDrifting => m_isDriftingFromTimer || m_isDriftingFromHardTurn || m_lostControl;

	public bool IsColliding => m_isColliding;

	public bool LostControl => m_lostControl;

	public bool IsAccelerating => m_accelOverride && m_engine.IsAccelerating;

	public CurvePosition Evaluator => m_curvePosition;

	public LapTimeCounter LapTimes => m_lapTimeCounter;

	public float LateralOffset => m_lateralController.CurrentOffset;

	public float LateralOffsetDelta => m_lateralController.CurrentOffsetDelta;

	public virtual float CurrentTravelled => m_curvePosition.TravelledPercentage;

	public CarEngine CarEngine => m_engine;

	public bool IsNitroOn
	{
		get
		{
			return m_engine.IsNitroOn;
		}
		set
		{
			m_engine.IsNitroOn = value;
			// Both engine and view are switched, so View must be assigned before nitro is toggled.
			View.SetNitroOn(value);
		}
	}

	public virtual bool IsPlayer => false;

	/// <summary>
	/// Refreshed every Update while not colliding, so collision math sees the last pre-contact
	/// position.
	/// </summary>
	public Vector3 CollisionLastWorldPosition { get; private set; }

	public float CollisionLastLateralOffset { get; private set; }

	public float ZeroToMaxInSeconds => m_propertyManager.GetCarZeroToMax();

	/// <summary>
	/// Every speed reading falls back to 0 until both the property manager and the engine exist,
	/// that is, before InitializeEngine.
	/// </summary>
	public float CurrentSpeed => (m_propertyManager == null || m_engine == null) ? 0f : m_propertyManager.GetCurrentSpeed(m_engine);

	public float CurrentSpeedKPH => (m_propertyManager == null || m_engine == null) ? 0f : m_propertyManager.GetCurrentSpeedKPH(m_engine);

	public float NormalizedSpeed => (m_propertyManager == null || m_engine == null) ? 0f : m_propertyManager.GetNormalizedSpeed(m_engine);

	public float CurrentSpeedKPHMasked => (m_propertyManager == null || m_engine == null) ? 0f : m_propertyManager.GetCurrentSpeedKPHMasked(m_engine);

	public float MaxSpeedKPH => (m_propertyManager == null || m_engine == null) ? 0f : m_propertyManager.GetCarMaxSpeedKPH();

	public float MaxSpeed => (m_propertyManager == null || m_engine == null) ? 0f : m_propertyManager.GetCarMaxSpeed();

	public float MaxTurningStrength => (m_propertyManager == null || m_engine == null) ? 0f : m_propertyManager.GetMaxTurningStrength();

	public ICarPropertyManager PropertyManager
	{
		get
		{
			// Created on first read if neither the data constructor nor SetBaseData supplied one.
			if (m_propertyManager == null)
			{
				m_propertyManager = CreatePropertyManager();
			}
			return m_propertyManager;
		}
	}

	public virtual ICarTrackView View
	{
		get
		{
			return m_trackView;
		}
		set
		{
			m_trackView = value;
			OnSetView(m_trackView);
		}
	}

	public bool IsActive
	{
		get
		{
			return m_isActive;
		}
		set
		{
			m_isActive = value;
			// Only a switch to true runs OnActivation, and each true assignment subscribes the lap
			// and tire handlers again.
			if (m_isActive)
			{
				OnActivation();
			}
		}
	}

	public BaseCar(CurvePosition p_evaluator)
	{
		m_curvePosition = p_evaluator;
		Init();
	}

	public BaseCar(CurvePosition p_evaluator, CarData p_data)
	{
		m_curvePosition = p_evaluator;
		// Base data is set before Init, and Init keeps this property manager because it only
		// creates one when none exists.
		SetBaseData(p_data);
		Init();
	}

	protected virtual void Init()
	{
		m_lateralController = new CarLateralController();
		m_lapTimeCounter = new LapTimeCounter();
		m_propertyManager = m_propertyManager ?? CreatePropertyManager();
		if (m_curvePosition != null)
		{
			m_curvePosition.ReferenceCar = this;
		}
		// Init reads the global configuration and subscribes to onResultsShown, so RRApplication
		// must be ready before any car is built.
		m_curveTolerance = RRApplication.Instance.Configuration.CurveTolerance;
		DriftSpeedTolerance = RRApplication.Instance.Configuration.DriftSpeedToleranceKPH;
		RRApplication.Instance.Game.onResultsShown += HandleGameFinish;
	}

	private void HandleGameFinish()
	{
		// On results the car is frozen: it is deactivated, acceleration is forced off, and the
		// view and curve-position components are disabled.
		IsActive = false;
		m_accelOverride = false;
		(View as MonoBehaviour).enabled = false;
		Evaluator.enabled = false;
	}

	public virtual void InitializeModel(GameObject p_modelPrefab)
	{
		View.InitializeModel(p_modelPrefab);
		View.SetBrakeLightOn(true);
	}

	protected virtual void OnSetView(ICarTrackView p_view)
	{
		// Only MonoBehaviour views get the CarFeedback lookup and the back-reference to this
		// controller.
		if (p_view is MonoBehaviour)
		{
			m_carFeedback = (p_view as MonoBehaviour).GetComponentInChildren<CarFeedback>();
			p_view.Controller = this;
		}
	}

	public void SetTutorialMaxOffset()
	{
		m_lateralController.ForceMinimumMaxOffset();
	}

	public virtual void SetBaseData(CarData p_data)
	{
		// Each call replaces the manager, dropping any car model or nitro data set on the previous
		// one.
		m_propertyManager = CreatePropertyManager();
		m_propertyManager.BaseCarData = p_data;
	}

	public virtual void SetCarModel(CarModel p_carModel)
	{
		m_propertyManager.SetCarModel(p_carModel);
	}

	public virtual void InitializeEngine()
	{
		// The engine takes speed, acceleration, gear curve and braking from the property manager,
		// so base data and car model come first. SetController gives the engine the back-reference
		// it uses for its speed clamp and nitro checks.
		m_engine = CreateEngine();
		m_engine.SetController(this);
	}

	protected virtual CarEngine CreateEngine()
	{
		return new CarEngine(m_propertyManager.GetCarMaxSpeedKPH(), m_propertyManager.GetCarZeroToMax(), m_propertyManager.GetGearCurve(), m_propertyManager.GetBrakingForce());
	}

	protected virtual void OnActivation()
	{
		// Lap timing starts at activation, not at construction.
		m_lapTimeCounter.StartTimer();
		m_curvePosition.onLapChange += HandleLapChange;
		InitNotifierListeners();
	}

	public void InitNotifierListeners()
	{
		View.TireListener.onTireChanged += OnTireChanged;
	}

	protected virtual void HandleLapChange(int p_newLap)
	{
		// Lap times are recorded only up to the race's TotalLaps, but a lap change past the finish
		// still raises OnLapChange.
		if (p_newLap <= RRApplication.Instance.Game.TotalLaps)
		{
			m_lapTimeCounter.LapTimer();
		}
		OnLapChange.SafeCall(p_newLap);
	}

	protected virtual void OnTireChanged(bool p_insideCurb, bool p_insideDirt)
	{
		// Dirt engages the reverse engine, whose speed CarEngine subtracts from the main speed
		// each frame. Leaving dirt releases it and refreshes the gears.
		if (p_insideDirt)
		{
			m_engine.ReverseEngine.IsAccelerating = true;
			return;
		}
		m_engine.ReverseEngine.IsAccelerating = false;
		m_engine.RefreshGears();
	}

	public virtual void Update()
	{
		// The nitro countdown runs before the engine update, so the frame in which nitro expires
		// already updates without it.
		if (IsNitroOn)
		{
			UpdateNitro();
		}
		m_lateralController.Update();
		m_engine.UpdateEngine();
		if (m_carFeedback != null)
		{
			m_carFeedback.Speed = m_engine.CurrentSpeed;
		}
		View.SetBrakeLightOn(m_engine.IsBrakeLightOn);
		// The snapshot stops while colliding, so TreatCollision and the particle positions use the
		// pre-contact point.
		if (!m_isColliding)
		{
			CollisionLastWorldPosition = View.CarTransform.position;
			CollisionLastLateralOffset = m_lateralController.CurrentOffset;
		}
		VerifyTrackPosition();
		// Example: with a tolerance of 0.5 s and frames of 0.2 s, the timer reads 0.2, 0.4, then
		// 0.6, so drifting starts on the third running frame. Clearing m_driftTimerRunning resets
		// both timer and flag.
		if (RRApplication.Instance.Configuration.DriftOnTolerance)
		{
			if (m_driftTimerRunning)
			{
				m_driftTimer += TimeManager.deltaTime;
				if (m_driftTimer >= DriftTimeTolerance)
				{
					m_isDriftingFromTimer = true;
				}
			}
			else
			{
				m_isDriftingFromTimer = false;
				m_driftTimer = 0f;
			}
		}
	}

	public virtual void LateUpdate()
	{
		if (m_lateralController != null)
		{
			// Reset after all Updates, so CurrentOffsetDelta only ever holds the change made
			// during the current frame.
			m_lateralController.CurrentOffsetDelta = 0f;
		}
	}

	protected virtual void VerifyTrackPosition()
	{
		// Rank 0 is skipped. The car at RacePosition - 1 is looked up; if it ranks ahead yet has
		// travelled less, the two are switched, so one call moves this car up at most one place.
		if (RRApplication.Instance.Game.HasGameStarted && RacePosition != 0)
		{
			BaseCar carAtPosition = RRApplication.Instance.Game.GetCarAtPosition(RacePosition - 1);
			if (carAtPosition.RacePosition < RacePosition && CurrentTravelled > carAtPosition.CurrentTravelled)
			{
				RRApplication.Instance.Game.SwitchCarPosition(this, carAtPosition);
			}
		}
	}

	protected virtual bool CanUseNitro()
	{
		return m_propertyManager.RemainingNitroUses > 0 && RRApplication.Instance.Game.HasGameStarted;
	}

	public virtual void DoNitro()
	{
		// Pressing while nitro is already on does nothing. Otherwise one use is spent, OnNitro
		// reports the uses left, and the duration is stored both as the countdown and as
		// m_lastNitroDuration.
		if (!IsNitroOn)
		{
			if (CanUseNitro())
			{
				IsNitroOn = true;
				m_propertyManager.RemainingNitroUses--;
				OnNitro.SafeCall(m_propertyManager.RemainingNitroUses);
				m_nitroTimer = (m_lastNitroDuration = m_propertyManager.GetNitroDuration());
			}
			else
			{
				OnNitroFail.SafeCall();
			}
		}
	}

	protected virtual void UpdateNitro()
	{
		m_nitroTimer -= TimeManager.deltaTime;
		// Example: a 3 s duration at 0.02 s frames ends after 150 frames, turning nitro off and
		// raising OnNitroEnd with the uses left.
		if (m_nitroTimer <= 0f)
		{
			IsNitroOn = false;
			OnNitroEnd.SafeCall(m_propertyManager.RemainingNitroUses);
		}
	}

	public virtual void ForceLateralOffset(float p_offset)
	{
		m_lateralController.SetCurrentOffset(p_offset);
	}

	protected float GetCurrentTurningStrength()
	{
		if (m_propertyManager == null)
		{
			return 0f;
		}
		return m_propertyManager.GetTurningStrength(m_engine);
	}

	protected virtual float GetCurrentCurveLateralForce()
	{
		return 0f;
	}

	public virtual void Collided(Collider p_other)
	{
		// A new contact during an ongoing one refreshes the snapshot, since Update stops
		// refreshing it while m_isColliding is set.
		if (m_isColliding)
		{
			CollisionLastWorldPosition = View.CarTransform.position;
			CollisionLastLateralOffset = m_lateralController.CurrentOffset;
		}
		m_isColliding = true;
		if (p_other.gameObject.GetComponent<Collidable>() != null)
		{
			Collidable component = p_other.gameObject.GetComponent<Collidable>();
			component.Collided();
			TreatCollision(component);
		}
	}

	public void CollidedStay(Collider p_other)
	{
		if (p_other.gameObject.GetComponent<Collidable>() != null)
		{
			Collidable component = p_other.gameObject.GetComponent<Collidable>();
			component.Collided();
			TreatCollisionStay(component);
		}
	}

	public void CollidedExit(Collider p_other)
	{
		// Any exit clears the colliding flag, even if other contacts are still open.
		m_isColliding = false;
		if (p_other.gameObject.GetComponent<Collidable>() != null)
		{
			Collidable component = p_other.gameObject.GetComponent<Collidable>();
			component.Collided();
			TreatCollisionExit(component);
		}
	}

	protected virtual void RegainControl()
	{
		m_lostControl = false;
	}

	public virtual void ApplySpeedBoost(float p_force, bool p_override = false)
	{
		if (p_override)
		{
			m_engine.OverrideSpeedKPH(p_force);
		}
		else
		{
			m_engine.ApplySpeedBoostKPH(p_force);
		}
	}

	public virtual void ApplyLateralImpact(float p_force, float p_forceSign = 0f)
	{
		float sign = p_forceSign;
		// A zero sign pushes toward the centre line. An offset of 0.3 gives sign -1 and force
		// -p_force; an offset of 0 gives +1 because Mathf.Sign(0) is 1.
		if (sign == 0f)
		{
			sign = Mathf.Sign(-m_lateralController.CurrentOffset);
		}
		m_lateralController.ApplyForce(p_force * sign);
		m_lastLateralImpactSign = sign;
	}

	public virtual float GetCarWidth()
	{
		return 2f;
	}

	protected virtual void TreatCollision(Collidable p_collidable)
	{
		if (p_collidable is CarCollidable)
		{
			CarCollidable carCollidable = (CarCollidable)p_collidable;
			// toOther uses the pre-contact snapshot, while the front/back test compares rear edges
			// taken from the views' last-frame positions.
			Vector3 toOther = p_collidable.Transform.position - CollisionLastWorldPosition;
			Vector3 lastFramePosition = View.LastFramePosition;
			Vector3 otherLastFramePosition = carCollidable.View.LastFramePosition;
			Vector3 lastFrameGap = otherLastFramePosition - lastFramePosition;
			float length = View.Length * RRApplication.Instance.Resources.CarModelList.CarLengthOffsetForBackCollision;
			float otherLength = carCollidable.View.Length * RRApplication.Instance.Resources.CarModelList.CarLengthOffsetForBackCollision;
			float combinedLength = length + otherLength;
			// Each length is scaled by CarLengthOffsetForBackCollision, and a rear edge is z minus
			// half that length. Example: own z 10 with length 4 gives rear 8, other z 13 with
			// length 4 gives rear 11, so isBehind is true and isAhead false. Equal rear edges make
			// both true, and isBehind wins below.
			bool isBehind = lastFramePosition.z - length * 0.5f <= otherLastFramePosition.z - otherLength * 0.5f;
			bool isAhead = otherLastFramePosition.z - otherLength * 0.5f <= lastFramePosition.z - length * 0.5f;
			// In that example the z gap of 3 is within the summed lengths of 8, so with a
			// LateralImpact collidable the contact becomes a side hit.
			bool withinSideReach = Mathf.Abs(lastFrameGap.z) - combinedLength <= 0f;
			// Side hits take precedence. Otherwise the car whose rear is behind the other's rear
			// gets a front collision, and the other case gets a back collision, which is a speed
			// boost.
			if (p_collidable.LateralImpact && withinSideReach)
			{
				// The force sign is +1 when the other car is at smaller x, which
				// DoLateralCollision maps to the left animation.
				DoLateralCollision(carCollidable, -Mathf.Sign(toOther.x));
				// Other car at smaller x is on the left, otherwise on the right.
				_collisionMap[p_collidable] = ((toOther.x < 0f) ? _leftCollision : _rightCollision);
			}
			else if (isBehind)
			{
				DoFrontCollision(carCollidable, Mathf.Abs(carCollidable.GetCurrentSpeed() - CurrentSpeed));
				_collisionMap[p_collidable] = _frontCollision;
			}
			else if (isAhead)
			{
				DoBackCollision(carCollidable);
				_collisionMap[p_collidable] = _backCollision;
			}
			else if (p_collidable.LateralImpact && withinSideReach)
			{
				DoLateralCollision(carCollidable, -Mathf.Sign(toOther.x));
				_collisionMap[p_collidable] = ((toOther.x < 0f) ? _leftCollision : _rightCollision);
			}
			else
			{
				// Reached when the contact fits none of the tests; stay calls then apply no effect
				// for it.
				_collisionMap[p_collidable] = _unknownCollision;
			}
		}
	}

	protected virtual void TreatCollisionStay(Collidable p_collidable)
	{
		if (!(p_collidable is CarCollidable))
		{
			return;
		}
		CarCollidable otherCar = p_collidable as CarCollidable;
		if (!_collisionMap.ContainsKey(p_collidable))
		{
			// When a contact started without an Enter, the side is taken from current x with the
			// mapping TreatCollision uses.
			_collisionMap[p_collidable] = ((p_collidable.Transform.position.x < CollisionLastWorldPosition.x) ? _leftCollision : _rightCollision);
		}
		// A front contact keeps reapplying the fading debuff with the speed gap scaled by 1.15. A
		// side contact shifts the lateral offset by 0.108 per call, plus for left and minus for
		// right, less any curve force a subclass returns. Back and unknown contacts do nothing.
		switch (_collisionMap[p_collidable])
		{
		case _frontCollision:
			ApplyFrontCollisionDebuff(otherCar, Mathf.Abs(otherCar.GetCurrentSpeed() - CurrentSpeed) * 1.15f);
			break;
		case _leftCollision:
		{
			float offset = m_lateralController.CurrentOffset + 0.108f;
			ForceLateralOffset(offset - GetCurrentCurveLateralForce());
			break;
		}
		case _rightCollision:
		{
			float offset = m_lateralController.CurrentOffset - 0.108f;
			ForceLateralOffset(offset - GetCurrentCurveLateralForce());
			break;
		}
		}
	}

	protected virtual void TreatCollisionExit(Collidable p_collidable)
	{
		if (p_collidable is CarCollidable)
		{
			_collisionMap.Remove(p_collidable);
		}
	}

	protected virtual void DoFrontCollision(CarCollidable p_otherCollidable, float p_speedDiff)
	{
		View.AnimController.OverridePlay(ECarAnimation.CollisionFront);
		// Particles spawn midway between the other car and this car's pre-contact position,
		// parented to the track.
		Vector3 position = (p_otherCollidable.Transform.position + CollisionLastWorldPosition) / 2f;
		GameObject gameObject = ResourceMapper.Instance.Particles.FrontalCollisionParticle.Spawn(RRApplication.Instance.Track.transform, position);
		gameObject.SetActive(true);
		// Resetting the duration makes the first debuff full strength, since any factor to the
		// power 0 is 1.
		_frontalCollisionDuration = 0f;
		ApplyFrontCollisionDebuff(p_otherCollidable, p_speedDiff);
	}

	protected void ApplyFrontCollisionDebuff(CarCollidable p_otherCollidable, float p_speedDiff)
	{
		// Scale is CollisionDebuffFactor raised to the seconds in contact. With a factor of 0.5,
		// the penalty is full at contact, half after 1 s and a quarter after 2 s.
		float debuffScale = Mathf.Pow(RRApplication.Instance.Configuration.CollisionDebuffFactor, _frontalCollisionDuration);
		_frontalCollisionDuration += Time.deltaTime;
		// Speed is first matched to the other car, then cut by SpeedLoss plus the speed gap times
		// SpeedDifferenceFactor. For example, SpeedLoss 10, gap 5 and factor 1.2 give a 16 KPH cut
		// at full scale.
		m_engine.OverrideSpeed(p_otherCollidable.View.Controller.CurrentSpeed);
		m_engine.ApplySpeedBoostKPH(-(View.ModelCollidable.SpeedLoss + p_speedDiff * View.ModelCollidable.SpeedDifferenceFactor) * debuffScale);
	}

	protected virtual void DoBackCollision(CarCollidable p_otherCollidable)
	{
		View.AnimController.OverridePlay(ECarAnimation.CollisionBack);
		m_engine.ApplySpeedBoostKPH(View.ModelCollidable.SpeedBoost);
	}

	public virtual void DoLateralCollision(CarCollidable p_otherCollidable, float p_forceSign)
	{
		// A negative sign plays the right-collision animation, and only the left case spawns the
		// lateral particle.
		ECarAnimation animation = ((p_forceSign < 0f) ? ECarAnimation.CollisionRight : ECarAnimation.CollisionLeft);
		View.AnimController.OverridePlay(animation);
		if (animation == ECarAnimation.CollisionLeft)
		{
			Vector3 position = (p_otherCollidable.Transform.position + CollisionLastWorldPosition) / 2f;
			GameObject gameObject = ResourceMapper.Instance.Particles.LateralCollisionParticle.Spawn(RRApplication.Instance.Track.transform, position);
			gameObject.SetActive(true);
		}
		ApplyLateralImpact(View.ModelCollidable.LateralForce, p_forceSign);
		m_engine.ApplySpeedBoostKPH(-View.ModelCollidable.LateralSpeedLoss);
	}

	public virtual float GetTrackSlopeAngle()
	{
		return 0f;
	}

	protected virtual ICarPropertyManager CreatePropertyManager()
	{
		return new BaseCarPropertyManager();
	}

	public int CompareTo(BaseCar other)
	{
		// Sorts ascending by RacePosition, and a null other sorts before this car.
		if (other == null)
		{
			return 1;
		}
		return RacePosition.CompareTo(other.RacePosition);
	}
}
