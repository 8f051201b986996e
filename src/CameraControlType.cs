/// <summary>
/// Camera control modes, including a Random option alongside the fixed ones.
/// </summary>
public enum CameraControlType {
	StationaryFollow,
	FrontFenderFacingDriver,
	Random
}
