/*
 * Scrolls the material's main texture sideways from a random start, keeping the offset in the
 * zero-to-one range.
 */
using UnityEngine;

public class SmokeAnimator : MonoBehaviour {
	public float speed = 0.3f;
	Material m;
	Vector2 offset;
	
	void Start() {
		m = renderer.material;
		offset = new Vector2(Random.value, 0);
		m.mainTextureOffset = offset;
	}
	
	void FixedUpdate() {
		offset.x -= Time.deltaTime*speed;
		m.mainTextureOffset = offset;
		// Negative values wrap around, so -0.02 becomes 0.98.
		if (offset.x < 0) {
			offset.x = 1f + offset.x;	
		}
	}
	
}
