/// <summary>
/// Gift behaviour mode, either normal or evil.
/// </summary>
public enum GiftMode {
	normal,
	evil
}
