using UnityEngine;


/// <summary>
/// Member of a traffic flock, steered by applied forces.
/// </summary>
public interface FlockMember {
	
	//	Send flock how we think it should go
	Vector3 desiredVelocity { get; }
	
	//	Where are we located
	Vector3 position { get; }
	
	//	Influence other boids
	float influenceRange { get; }
	
	
	bool isActive { get; }
	
	
	//	Apply influence
	void ApplyQueueForce( Vector3 force );		//	Force specially to make big queues in the traffic further inline, should be applied by cars that are in the closest queue
	/// <summary>
	/// General separation force between members.
	/// </summary>
	void ApplyRepulseForce( Vector3 force );	//	Normal force that repulses
		
}
