/// <summary>
/// Who drives a car: the local player, the AI or a remote source.
/// </summary>
public enum CarControlType {
	Player,
	AI,
	Remote
}
