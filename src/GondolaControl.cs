/*
 * Moves an object back and forth along a curve at speed units per second, facing along the curve's
 * derivative. Start snaps the object to the closest point on the curve and records that curve
 * parameter t. Each frame, Move advances t by the frame's distance.
 */
using UnityEngine;
using System.Collections;

public class GondolaControl : MonoBehaviour 
{
	public enum Direction
	{
		Left = -1,
		Right = 1
	}
	private const int findPositionIterations = 50;
	private const int reparameterizeIterations = 25;
	
	public Direction direction = Direction.Left;
	public float speed = 10f;
	/// <summary>
	/// The curve along which I move
	/// </summary>
	public CurveObject curve;
	
	private int dir;
	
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
	
	private float t;
	
	private Vector3 position
	{
		get
		{
			return trans.position;
		}
		set
		{
			trans.position = value;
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
		position = curve.curve.ClosestPointOnCurveBinary(position, findPositionIterations, out t);
		StartCoroutine(DoUpdate());
		dir = (int)direction;
	}
	
	IEnumerator DoUpdate()
	{
		while(true)
		{
			Move();
			SetDirection();
			yield return null;
		}
	}
	
	void SetDirection()
	{
		forward = curve.curve.Derivative(t);
	}
	
	void Move()
	{
		float distance = speed * dir * Time.deltaTime;
		position = curve.curve.MoveOverCurve(t, ref distance, reparameterizeIterations, out t);
		// Distance left over after the call is treated as overshoot: positive clamps t to 1 and
		// negative clamps it to 0, and in both cases the direction flips.
		if(distance > 0f)
		{
			t = 1f;
			dir *= -1;
		}
		else if(distance < 0f)
		{
			t = 0f;
			dir *= -1;
		}
	}
}
