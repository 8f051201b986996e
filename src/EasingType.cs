/// <summary>
/// Easing curves with fixed integer values, where none is zero.
/// </summary>
public enum EasingType {
	none = 0,
	easeIn = 1,
	easeOut = 2,
	easeInOut = 3,
	easeInOutMild = 4
}
