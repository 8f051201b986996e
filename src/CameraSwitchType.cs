/// <summary>
/// Whether a camera switch cuts hard or crossfades.
/// </summary>
public enum CameraSwitchType {
	hard,
	crossfade
}
