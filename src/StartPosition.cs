/*
 * Marks a ranked start slot, drawn as a sphere gizmo that is green when generic and white
 * otherwise.
 */
using UnityEngine;

public class StartPosition : MonoBehaviour {
	public int rank;
	public StartPositionType type = StartPositionType.generic;
	
	void OnDrawGizmos() {
		Gizmos.color = (type == StartPositionType.generic) ? Color.green : Color.white;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}
}
