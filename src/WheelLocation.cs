/// <summary>
/// Wheel positions as single bits, so front with left combines to 9, and idle is zero.
/// </summary>
public enum WheelLocation {
	idle = 0,
	front = 1,
	rear = 2,
	right = 4,
	left = 8,
}
