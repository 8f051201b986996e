/// <summary>
/// Tells land environments apart from water environments.
/// </summary>
public enum Environment {
	land,
	water
}
