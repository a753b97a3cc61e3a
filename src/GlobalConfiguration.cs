using UnityEngine;

/// <summary>
/// Tuning values shared by every race: fuel, collisions, drifting, weather and the start.
/// </summary>
public class GlobalConfiguration : MonoBehaviour
{
    /// <summary>
    /// Seconds the camera takes to move in before the countdown starts.
    /// </summary>
    public float TimeBeforeRaceCountdown = 2f;

    /// <summary>
    /// Share of a grid position the player starts further back than its own place behind the
    /// opponents.
    /// </summary>
    public float AdditionalPlayerPositionFractionInGrid = 0.5f;

    /// <summary>
    /// Fuel used per second while accelerating, and its factor while nitro is on.
    /// </summary>
    public float FuelDepletionRate = 1.2f;
    public float FuelNitroDepletionFactor = 1.5f;

    /// <summary>
    /// Share of the tank at or below which fuel counts as low.
    /// </summary>
    public float FuelLowThreshold = 0.25f;

    public float PropCollisionFuelLoss = 2f;
    public float CarCollisionFuelLoss = 1f;

    /// <summary>
    /// Base of the frontal collision debuff, raised to the seconds in contact.
    /// </summary>
    public float CollisionDebuffFactor = 0.5f;

    public float CurveTolerance = 0.5f;
    public float DriftSpeedToleranceKPH = 150f;
    public bool DriftOnTolerance = true;

    /// <summary>
    /// Added to the curve force and to the steering filter's seconds while it rains or snows.
    /// </summary>
    public float RainAdditionalCurveFactor = 0.2f;
    public float InputFilterRainAdditionalDuration = 0.1f;
    public float SnowAdditionalCurveFactor = 0.3f;
    public float InputFilterSnowAdditionalDuration = 0.2f;
}
