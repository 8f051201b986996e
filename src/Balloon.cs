/*
 * Moves a balloon at a constant speed along its direction while turning it to face the camera
 * horizontally. It grows from zero to its authored scale over one second, then after duration
 * seconds fades its alpha out over one second and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Balloon : MonoBehaviour 
{
	public float speed = 2f;
	public float duration = 5f;
	
	private Transform trans;
	
	private Vector3 _moveDirection;
	public Vector3 moveDirection
	{
		get
		{
			return _moveDirection;
		}
		set
		{
			_moveDirection = value;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		trans = transform;
		StartCoroutine("FadeIn");
		StartCoroutine("Die");
	}
	
	IEnumerator FadeIn()
	{
		Vector3 scale = trans.localScale;
		trans.localScale = new Vector3(0f, 0f, 0f);
		Timer timer = new Timer(1f);
		while(timer)
		{
			trans.localScale = Vector3.Slerp(Vector3.zero, scale, timer.progress);
			yield return null;
		}
	}
	
	IEnumerator Die()
	{
		yield return new WaitForSeconds(duration);
		Timer timer = new Timer(1f);
		Material mat = GetComponentInChildren<Renderer>().material;
		Color c = mat.GetColor();
		while(timer)
		{
			c.a = (1f - timer.progress);
			mat.SetColor(c);
			yield return null;
		}
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The direction is normalized, so only speed sets how fast the balloon moves.
		trans.position += moveDirection.normalized * speed * Time.deltaTime;
		
		Vector3 lookAt = Camera.main.transform.position - transform.position;
		// Zeroing y turns the balloon only about the vertical axis, so it stays upright.
		lookAt.y = 0f;
		transform.forward = lookAt;
	}
}
