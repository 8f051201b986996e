using UnityEngine;

/// <summary>
/// Turns the prop to face the camera around the vertical axis only.
/// </summary>
public class JellyFishScript : MonoBehaviour
{

	// Update is called once per frame
	void Update ()
	{
		if (Camera.main){
			var rotation = Camera.main.transform.position - transform.position;
			// Zeroing y keeps the prop upright; when the camera is straight above, forward becomes
			// a zero vector.
			rotation.y = 0;
			transform.forward = rotation; 
		}
	}
}
