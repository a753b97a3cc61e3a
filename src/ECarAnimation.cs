/// <summary>
/// The animations of a car's model; the model's clips are named after them.
/// </summary>
public enum ECarAnimation
{
	CollisionFront,
	CollisionBack,
	CollisionLeft,
	CollisionRight
}
