/// <summary>
/// Which side to keep: width, height, or fit inside.
/// </summary>
public enum KeepSide {
	width, 
	height, 
	inside
}
