using UnityEngine;
using System.Collections;

public class MonkeyProjectile : MonoBehaviour {
	public Transform target;
	public GameObject goo;
	public float travelTime = 0.5f;
	public float curveHeight = 2f;
	private Vector3 targetPos;
	private Vector3 startPos;
	private Vector3 targetVelocity;

	void Start() {
		targetVelocity = target.rigidbody.velocity; //assumes a projectile has rigid and the target has been already intialized

		Vector2 rand = Random.insideUnitCircle * 4f; //randomize location

		startPos = transform.position; //get the current location as the start
		// The aim point is 1.5 times the flight time ahead of the target, plus up to 4 units of
		// random offset on the ground.
		targetPos = target.position + targetVelocity * (travelTime * 1.5f); //predict where the target will be
		targetPos.x += rand.x;
		targetPos.z += rand.y;

		StartCoroutine(Move());
	}

	IEnumerator Move() {
		Vector3 pos = startPos;
		Timer t = new Timer(travelTime);
		while(t) {
			pos = Vector3.Lerp(startPos, targetPos, t.progress);
			// The parabola is 0 at both ends and reaches curveHeight at the midpoint, when
			// progress is 0.5.
			pos.y += (-Mathf.Pow(t.progress * 2f - 1f, 2f) + 1f) * curveHeight;
			transform.position = pos;
			yield return null;
		}
		GameObject go = Instantiate(goo, transform.position, Quaternion.Euler(0f, Random.Range(0, 360), 0f)) as GameObject;
		ThrownItem thrownItem = go.GetComponent<ThrownItem>();
		// The thrown item receives the projectile before the projectile is destroyed.
		thrownItem.Initalize(gameObject);
		Destroy(gameObject);
		transform.position = pos;
	}
}
