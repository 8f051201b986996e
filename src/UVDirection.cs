/// <summary>
/// UV direction, normal or inversed.
/// </summary>
public enum UVDirection {
	normal,
	inversed
}
