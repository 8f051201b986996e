/*
 * Every frame sets the forward to up × (-right), which equals forward when the body is unrotated.
 * This levels the body while its heading still follows its right axis.
 */
using UnityEngine;
using System.Collections;

public class GondolaBody : MonoBehaviour 
{
	private Transform _trans;
	private Transform trans
	{
		get
		{
			if(_trans == null)
				_trans = transform;
			return _trans;
		}
	}
	
	private Vector3 forward
	{
		get
		{
			return trans.forward;
		}
		set
		{
			trans.forward = value;
		}
	}
		
	void Start () 
	{
		StartCoroutine(SetDirection());	
	}
	IEnumerator SetDirection()
	{
		while(true)
		{
			Vector3 fwd = Vector3.Cross(Vector3.up, -trans.right);
			forward = fwd;
			yield return null;
		}
	}
}
