/*
 * Adjusts enemy car speeds according to how the player is doing in the race. At game start it
 * loads the race's rubber-band data, sorts its key points and waits 60% of the player's
 * zero-to-max time before activating. Each frame after that it maps the player's progress onto the
 * key points to get an expected place and updates a smoothed player speed. Enemies query position
 * and speed bonuses, and GetRubberBandBonus returns 0 before activation or without data.
 */
using UnityEngine;

public class RubberBandingManager : MonoBehaviour
{
    private bool m_active = false;
    private float m_activationTimer = 0;
    private RubberBandingData m_data = null;
    private PlayerCar m_player = null;

    private float m_totalLaps = 0;
    private float m_playerExpectedPosition;
    private float m_playerPosition;

    private float m_playerAverageSpeed = 0;
    private float m_playerAverageSpeedNorm = 0;

    private float m_minRacePercentage = 0;
    private float m_maxRacePercentage = 1;

    public int PlayerPosition { get { return (int)m_playerPosition; } }
    public int PlayerExpectedPosition { get { return (int)m_playerExpectedPosition; } }
    public float AveragePlayerSpeed { get { return m_playerAverageSpeed; } }
    public float AveragePlayerSpeedNorm { get { return m_playerAverageSpeedNorm; } }

    /// <summary>
    /// E.g. enemy factor 1.1, reference 0.5×200 and actual 0.5×180 sum to 190, giving 209.
    /// </summary>
    public static float GetEnemyMaxSpeedKPH(float p_enemySpeedFactor) {
        RubberBandingData rubberBanding = RRApplication.Instance.RaceDataManager.Data.RubberBanding;
        float referenceSpeed = RRApplication.Instance.RaceDataManager.Data.ReferencePlayerSpeed;
        float playerKPH = RRApplication.Instance.Game.PlayerCar.MaxSpeedKPH;

        return p_enemySpeedFactor * (rubberBanding.ReferenceSpeedFactor * referenceSpeed + rubberBanding.ActualSpeedFactor * playerKPH);
    }

    //---------------------------------------------------------------------------------------------

    private void Start()
    {
        RRApplication.Instance.Game.onGameStart += this.Init;
    }

    private void Init()
    {
        // Without rubber-band data m_player stays null, so Update returns early and the bonuses
        // stay at their inactive values.
        m_data = RRApplication.Instance.RaceDataManager.Data.RubberBanding;
        if (m_data != null)
        {
            m_player = RRApplication.Instance.Game.PlayerCar;
            m_activationTimer = m_player.ZeroToMaxInSeconds * 0.6f;
            m_totalLaps = RRApplication.Instance.RaceDataManager.Data.NumberOfLaps;
            // Sorting uses the key point type's own ordering, and the first and last entries then
            // bound the progress clamp.
            m_data.RubberBandPositions.Sort();
            m_minRacePercentage = m_data.RubberBandPositions[0].RacePercentage;
            m_maxRacePercentage = m_data.RubberBandPositions[m_data.RubberBandPositions.Count - 1].RacePercentage;
        }
    }

    private void Update()
    {
        // Not initialized
        if (m_player == null) {
            return;
        }

        if (!m_active) {
            m_activationTimer -= TimeManager.deltaTime;
            if (m_activationTimer <= 0) {
                m_active = true;
            }
            else {
                return;
            }
        }

        // Distance travelled divided by lap count gives progress, e.g. 1.5 of 3 laps is 0.5, then
        // clamped into the key-point range.
        float racePercentage = Mathf.Max(m_player.CurrentTravelled, 0) / m_totalLaps;
        racePercentage = Mathf.Clamp(racePercentage, m_minRacePercentage, m_maxRacePercentage);
        KeyRacePositionPoint current = m_data.RubberBandPositions[0];
        KeyRacePositionPoint next = m_data.RubberBandPositions[m_data.RubberBandPositions.Count - 1];
        // Finds the first segment containing the progress; if none does, current and next both end
        // on the last point.
        for (int i = 1; i < m_data.RubberBandPositions.Count; ++i) {
            next = m_data.RubberBandPositions[i];
            if(PercentageUtils.IsInBetween(racePercentage, current.RacePercentage, next.RacePercentage)) {
                break;
            }
            current = next;
        }

        // E.g. points at 0.4 (place 5) and 0.6 (place 3) with progress 0.5 give t 0.5 and expected
        // place 4.
        float segmentPercentage = Mathf.InverseLerp(current.RacePercentage, next.RacePercentage, racePercentage);
        // Adds one to the player's zero-based race position.
        m_playerPosition = m_player.RacePosition + 1;
        m_playerExpectedPosition = Mathf.Round(Mathf.Lerp(current.ExpectedPosition, next.ExpectedPosition, segmentPercentage));
        // Each frame averages the previous value with the current speed, so recent frames weigh
        // most.
        m_playerAverageSpeed = (m_playerAverageSpeed + m_player.CurrentSpeed) * 0.5f;
        m_playerAverageSpeedNorm = Mathf.Clamp(m_playerAverageSpeed / m_player.MaxSpeed, 0.5f, 0.9f);
    }

    public float GetRubberBandBonus(EnemyCar p_enemy)
    {
        return GetPositionRubberBandBonus(p_enemy) + GetSpeedRubberBandBonus(p_enemy);
    }

    public float GetPositionRubberBandBonus(EnemyCar p_enemy, float p_speedBonus = 0)
    {
        if (m_player == null || !m_active || !m_data.ActivatePositionRubberBand) {
            // The incoming bonus is returned unchanged while inactive, disabled or without a
            // player.
            return p_speedBonus;
        }

        float enemySpeed = p_enemy.MaxSpeed + p_speedBonus;

        // Places behind expectation make the buff a slowdown scaled by 1.5% per place between
        // enemy and player. E.g. speed 100, 2 places behind and buff factor 0.05 give buff 10; 4
        // places away give factor 1.06, a target of 89.4 after clamping, and a bonus of -10.6.
        float placesBehind = m_playerPosition - m_playerExpectedPosition;
        float target = enemySpeed;
        float buff = enemySpeed * placesBehind * m_data.BuffFactorByPosition;
        float distToPlayer = m_playerPosition - p_enemy.RacePosition - 1;
        float factor = 1 + distToPlayer * 0.015f;
        target = enemySpeed - buff * factor;
        float speed = Mathf.Min(Mathf.Max(enemySpeed * m_data.MinSpeedFactor, target), enemySpeed * m_data.MaxSpeedFactor);

        return speed - enemySpeed;
    }

    private float GetSpeedRubberBandBonus(EnemyCar p_enemy)
    {
        // Enemies below half of their normalized speed get no speed adjustment.
        if (m_player == null || !m_active || !m_data.ActivateAverageSpeedRubberBand || p_enemy.NormalizedSpeed < 0.5) {
            return 0;
        }

        float enemySpeed = p_enemy.MaxSpeed;
        float distToPlayer = m_playerPosition - p_enemy.RacePosition - 1;
        // The slowdown grows as the player's average drops below 0.9 of max speed and is zero at
        // 0.9.
        float buff = enemySpeed * ((0.9f - m_playerAverageSpeedNorm) * (1 - m_data.MinEnemySpeedFactor) / (0.9f - m_data.MinPlayerSpeedFactor));
        // The distance term is multiplied by zero, so the factor is always 1.
        float factor = 1 + 0 * distToPlayer;
        return - buff * factor;
    }
}
