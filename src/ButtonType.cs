/// <summary>
/// Tells regular buttons apart from arrow buttons.
/// </summary>
public enum ButtonType {
	regular,
	arrow
}
