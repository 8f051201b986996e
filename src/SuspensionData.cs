/*
 * Read-only wheel suspension state: ground contact, slip, compression and wheel location.
 */
using UnityEngine;

public interface SuspensionData {
	
	bool grounded { get; }
	float slipping { get; }
	float compression { get; }
	WheelLocation location { get; }
	
}
