/// <summary>
/// Names the two sides, A and B, of a connection.
/// </summary>
public enum ConnectionSide {
	A, B
}
