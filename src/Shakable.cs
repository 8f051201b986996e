/// <summary>
/// Contract for anything that can be shaken with a given power.
/// </summary>
public interface Shakable {
	
	void Shake(float power);
	
}
