/// <summary>
/// Two bounce variants, bouncing in or bouncing out.
/// </summary>
public enum BounceType {
	bounceIn, 
	bounceOut
}
