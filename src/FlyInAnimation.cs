using UnityEngine;
using System;

/// <summary>
/// Moves the GUI drawn between BeginAnimate and EndAnimate in from an offset, easing out over time after
/// Play. Before Play it is drawn in place.
/// </summary>
[Serializable]
public class FlyInAnimation
{
	public Vector2 offset = new Vector2(0, 300);
	public float time = 0.5f;
	
	Timer timer;
	Matrix4x4 matrix;
	
	public void Play()
	{
		timer = new Timer(time);
	}
	
	public void BeginAnimate()
	{
		matrix = GUI.matrix;
		float left = (timer == null) ? 0.0f : 1.0f - EasingFunction.easeOut.Ease(timer.progress);
		GUI.matrix = matrix*Matrix4x4.TRS(offset*left, Quaternion.identity, Vector3.one);
	}
	
	public void EndAnimate()
	{
		GUI.matrix = matrix;
	}
}
