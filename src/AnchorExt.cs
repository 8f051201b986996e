/// <summary>
/// Nine anchor points on a three-by-three grid, read upper to lower and left to right.
/// </summary>
public enum AnchorExt {
	UpperLeft, 
	UpperCenter, 
	UpperRight, 
	MiddleLeft, 
	MiddleCenter, 
	MiddleRight, 
	LowerLeft, 
	LowerCenter, 
	LowerRight 
}
