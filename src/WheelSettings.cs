/*
 * A serializable set of wheel tuning values. Fields and the parameterless constructor give the
 * same defaults, and a copy constructor duplicates an existing set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WheelSettings {
	public float	mass = 1.0f;
	public float	wheelRadius = 0.310f;
	public float	downForce = 0.0f;
	/// <summary>
	/// No initializer is given, so this stays null until it is assigned or set through
	/// serialization.
	/// </summary>
	public List <WheelControl>	wheels;
	
	public float	sidewaysDamp = 2.0f;
	public float	suspensionDamp = 60.0f;
	public float	suspensionRange = 0.06f;
	public float	suspensionForce = 500.0f;
	public float	compressionFrictionFactor = 0.7f;
	
	public float	sidewaysFriction = 30.0f;
	public float	sidewaysSlipVelocity = 50.0f;
	public float	sidewaysSlipForce = 200.0f;
	public float	sidewaysSlipFriction = 200.0f;
	public float	sidewaysStiffnessFactor = 0.1f;
	
	public float	forwardFriction = 25.0f;
	public float	forwardSlipVelocity = 25.0f;
	public float	forwardSlipForce = 40.0f;
	public float	forwardSlipFriction = 25.0f;
	public float	forwardStiffnessFactor = 0.1f;

	public float	frictionSmoothing = 1.0f;
	
	public bool		lockGraphics = false;
	public bool		invertGraphicRotation = false;
	
	public float	brakeSteeringMultiplier = 0.3f;
	
	public bool		lockDifferential = true;

	/// <summary>
	/// Copies each tuning value except wheels, brakeSteeringMultiplier and lockDifferential. wheels
	/// stays null in the copy, and the other two keep their field defaults of 0.3 and true.
	/// </summary>
	public WheelSettings( WheelSettings ws ) {
		mass = ws.mass;
		wheelRadius = ws.wheelRadius;
		downForce = ws.downForce;
		
		suspensionRange = ws.suspensionRange;
		suspensionForce = ws.suspensionForce;
		suspensionDamp = ws.suspensionDamp;
		compressionFrictionFactor = ws.compressionFrictionFactor;
		
		sidewaysFriction = ws.sidewaysFriction;
		sidewaysDamp = ws.sidewaysDamp;
		sidewaysSlipVelocity = ws.sidewaysSlipVelocity;
		sidewaysSlipForce = ws.sidewaysSlipForce;
		sidewaysSlipFriction = ws.sidewaysSlipFriction;
		sidewaysStiffnessFactor = ws.sidewaysStiffnessFactor;
		
		forwardFriction = ws.forwardFriction;
		forwardSlipVelocity = ws.forwardSlipVelocity;
		forwardSlipForce = ws.forwardSlipForce;
		forwardSlipFriction = ws.forwardSlipFriction;
		forwardStiffnessFactor = ws.forwardStiffnessFactor;
		
		frictionSmoothing = ws.frictionSmoothing;
		
		lockGraphics = ws.lockGraphics;
		invertGraphicRotation = ws.invertGraphicRotation;
	}
	
	/// <summary>
	/// Sets the same values as the field initializers, which already ran before this body.
	/// </summary>
	public WheelSettings() {
		mass = 1.0f;
		wheelRadius = 0.310f;
		downForce = 0.0f;
		
		sidewaysDamp = 2.0f;
		suspensionDamp = 60.0f;
		suspensionRange = 0.06f;
		suspensionForce = 500.0f;
		compressionFrictionFactor = 0.7f;
		
		sidewaysFriction = 30.0f;
		sidewaysSlipVelocity = 50.0f;
		sidewaysSlipForce = 200.0f;
		sidewaysSlipFriction = 200.0f;
		sidewaysStiffnessFactor = 0.1f;
		
		forwardFriction = 25.0f;
		forwardSlipVelocity = 25.0f;
		forwardSlipForce = 40.0f;
		forwardSlipFriction = 25.0f;
		forwardStiffnessFactor = 0.1f;
		
		frictionSmoothing = 1.0f;
		
		lockGraphics = false;
		invertGraphicRotation = false;
	}
}
