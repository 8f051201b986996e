/// <summary>
/// Whether a style clamps or repeats.
/// </summary>
public enum StyleWrap {
	clamp,
	repeat
}
