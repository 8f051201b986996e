/// <summary>
/// UV projection by distance, or along the X or Y axis.
/// </summary>
public enum UVProjectionType {
	distance,
	projectX,
	projectY
}
