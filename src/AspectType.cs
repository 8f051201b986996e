/// <summary>
/// Ways to scale with resolution, width or height, or to keep pixel size.
/// </summary>
public enum AspectType {
	scaleWithResolution, 
	keepPixelSize, 
	scaleHeight, 
	scaleWidth, 
	scaleHeightOnly, 
	scaleWidthOnly
}
