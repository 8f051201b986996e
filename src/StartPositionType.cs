/// <summary>
/// Start position kinds for player, generic, podium and arena setups.
/// </summary>
public enum StartPositionType {
	player,
	generic,
	podium,
	arena
}
