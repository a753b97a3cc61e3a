/// <summary>
/// The acceleration bar: the zero-to-top-speed time is shown as the acceleration it gives the
/// reference car, its top speed over that time, scaled into MinMax (kilometres per hour each
/// second).
/// </summary>
public class MaxAccelerationCarStatsElement : CarStatsElement
{
    /// <summary>
    /// The car whose top speed turns times into accelerations.
    /// </summary>
    public CarModel ReferenceModel { get; set; }

    /// <summary>
    /// A time of zero or less, or no reference car, gives an empty bar.
    /// </summary>
    protected override float GetPercentage(float p_reference, float p_min, float p_max)
    {
        if (ReferenceModel == null || p_reference <= 0f)
        {
            return 0f;
        }

        float acceleration = ReferenceModel.MaxSpeedInKPH / p_reference;
        return base.GetPercentage(acceleration, p_min, p_max);
    }
}
