/*
 * Drops each arrow onto the ground below it, then lights one arrow at a time in sequence, with a
 * pause and restart after the last.
 */
using UnityEngine;
using System.Collections;

public class SpeedArrow : MonoBehaviour {
	public GameObject[] arrows;
	public float timeBetweenMove;
	public float waitTime;
	
	public Material neutralMat, activeMat;
	
	int currentArrow;
	
	public LayerMask layers;
	
	void Start () {
		RaycastHit hit;
		foreach(GameObject arrow in arrows)
		{
			if(Physics.Raycast(arrow.transform.position + 10 * Vector3.up, -Vector3.up, out hit, 20, layers.value))
			{
				// Raised 0.2 above the hit point, with up along the surface normal and forward
				// along the arrow's own right axis.
				arrow.transform.position = hit.point +Vector3.up * 0.2f;
				arrow.transform.rotation = Quaternion.LookRotation(arrow.transform.right, hit.normal);
			}
		}
		StartCoroutine(AnimateArrows());
	}
	
	IEnumerator AnimateArrows()
	{
		
		while(true)
		{
			yield return new WaitForSeconds(timeBetweenMove);
			// Trace with 3 arrows: arrows 1 and 2 light in turn, then index 3 lights none. After a
			// further waitTime the index resets to 0, and the cycle runs 0, 1, 2, none. Arrow 0 is
			// first lit only after the first reset.
			if(currentArrow < arrows.Length) {
			currentArrow++;
			} else {
				currentArrow++;
				yield return new WaitForSeconds(waitTime);
				currentArrow = 0;
			}
			
			for(int i = 0; i < arrows.Length; i++)
			{
				if(i == currentArrow) {
					arrows[i].renderer.material = activeMat;
				} else {
					arrows[i].renderer.material = neutralMat;
				}
			}
			
			
		}
		
	}
}
