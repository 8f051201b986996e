/*
 * When this object hits an object on the Vehicle layer, it sends itself Smirk and sends the hit
 * object Slip with 20000.
 */
using UnityEngine;

public class BoostPusher : MonoBehaviour 
{

	public float power = 1.0f;

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
		{
			gameObject.SendMessage("Smirk", SmirkType.speed, SendMessageOptions.DontRequireReceiver);
			col.gameObject.SendMessage("Slip", 20000, SendMessageOptions.DontRequireReceiver);

		}
	}
}
