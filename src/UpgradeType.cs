/// <summary>
/// The car stats that upgrades change. Lists of stat values are indexed by these numbers, so they
/// start at 0 and leave no gaps.
/// </summary>
public enum UpgradeType
{
	ZeroToMaxSpeed = 0,
	MaxNitroSpeed = 1,
	MaxSpeed = 2,
	TurnStrength = 3,
	TankCapacity = 4
}
