/// <summary>
/// Contract for objects that expose OnEnable and OnDisable callbacks.
/// </summary>
public interface EnableCallbacks {

	void OnEnable();
	void OnDisable();
	
}
