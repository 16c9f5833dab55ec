/// <summary>
/// Distances and times of the match, in world units and seconds. Nodes stand 4 units apart.
/// </summary>
[System.Serializable]
public class GameSettings
{
	/// <summary>
	/// How near the pointer must come to a node or player for it to become the target.
	/// </summary>
	public static float interactionReleaseLimit = 2f;
	/// <summary>
	/// The distance between neighbouring nodes.
	/// </summary>
	public static float interactionLimit = 4f;
	/// <summary>
	/// How far a move or a short pass reaches: a neighbour, across a diagonal for a pass.
	/// </summary>
	public static float interactionDistance = 6f;
	public static float unitQuarter = 1f;

	public static float playerMoveTime = 0.4f;
	public static float playerDribbleTime = 0.3f;
	public static float passShortTime = 0.4f;
	public static float passLongTime = 0.8f;
	public static float shootTime = 0.6f;
	/// <summary>
	/// How far in front of its holder the ball lies.
	/// </summary>
	public static float ballOffset = 0.8f;
}
