/*
 * When forceWorldUp is set, points this object straight down every frame, with its up aligned to
 * the parent's forward.
 */
using UnityEngine;

public class BlobShadowController : MonoBehaviour 
{
	public bool forceWorldUp;
	private Transform trans;
	
	void Start ()
	{
		trans = transform;
	}

	void Update () 
	{
		if(forceWorldUp)
			trans.rotation = Quaternion.LookRotation(-Vector3.up, trans.parent.forward);
	}
}
