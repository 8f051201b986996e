/// <summary>
/// Alignment choice between the max end, the min end or the center.
/// </summary>
public enum AspectAlign {
	max, 
	min, 
	center
}
