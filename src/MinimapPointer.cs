using UnityEngine;

/// <summary>
/// Shows its object on the minimap with icon: subscribes itself to the MinimapDisplay (tagged
/// "MinimapDisplay") once there is one, and unsubscribes when disabled or gone.
/// </summary>
public class MinimapPointer : MonoBehaviour {
	public Texture2D icon;
	
	private MinimapDisplay display;
	
	public Vector3 position {
		get { return transform.position; }
	}
	
	/// <summary>
	/// The minimap may come in with a later scene than this object, so it is looked for until found.
	/// </summary>
	void Update() {
		if (display == null) {
			GameObject go = GameObject.FindWithTag("MinimapDisplay");
			if (go != null) {
				display = go.GetComponent<MinimapDisplay>();
				display.Subscribe(this);
			}
		}
	}
	
	void OnDisable() {
		if (display != null) {
			display.Unsubscribe(this);
			display = null;
		}
	}
}
