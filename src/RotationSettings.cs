using System;
using UnityEngine;

/// <summary>
/// Rotation settings.
/// </summary>
[Serializable]
public class RotationSettings
{
	public float angle = 0.0f;	//Angle of rotation, in degrees
	/// <summary>
	/// Uses the same PivotType as anchor settings.
	/// </summary>
	public PivotType type = PivotType.fixedAlign;	//Fixed-Pixel aligns against the context rect, NormalAlign aligns against screen percentages
	public Vector2 pivot = new Vector2( 0.5f, 0.5f );	//Point of rotation that our positions are based on
}
