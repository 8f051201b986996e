/*
 * Eyes describes something that can see or be seen: a position, a facing, a view range, a cone
 * threshold, a layer mask, an active flag, a root object, and callbacks for when another Eyes
 * enters or leaves view. EyesBase implements it as a component. Its position is the transform
 * position lifted by raycastOffset, its layer mask comes from Utils.GetLayer on its own layer, and
 * objectRoot falls back to its own GameObject. The view callbacks are empty virtual hooks for
 * subclasses. When the object is selected, a gizmo draws the view cone.
 */
using UnityEngine;


public interface Eyes {

	Vector3 position { get; 	}
	Vector3 forward { get; 		}
	float viewRange { get; 		}
	float viewAngle { get; 		}
	LayerMask layerMask { get; 	}
	
	bool isActive { get; set; }
	
	GameObject objectRoot { get; }
	
	void OnEnterView(Eyes other);
	void OnExitView(Eyes other);
	
}

public class EyesBase : MonoBehaviour, Eyes {
	
	/// <summary>
	/// The transform is looked up once and the cached reference is reused by position and forward.
	/// </summary>
	private Transform _cached;
	protected Transform cachedTransform {
		get {
			if ( _cached == null ) {
				_cached = transform;	
			}
			return _cached;
		}
	}
	
	public GameObject rootObject;
	
	/// <summary>
	/// Added to the transform position, one unit up by default, so the eye point sits above the
	/// pivot.
	/// </summary>
	public Vector3 raycastOffset = Vector3.up;
	
	public Vector3 position {
		get {
			return cachedTransform.position + raycastOffset;
		}
	}
	
	public Vector3 forward {
		get {
			return cachedTransform.forward;
		}
	}
	
	public float viewingRange;
	/// <summary>
	/// Used as a cosine rather than degrees: VisibilitySystem compares it with a dot product and
	/// the gizmo takes its Acos, so 0.5 means about 60 degrees to each side of forward.
	/// </summary>
	public float viewingAngle;
	
	public float viewRange {
		get {
			return viewingRange;
		}
	}
	
	public float viewAngle {
		get {
			return viewingAngle;
		}
	}
	
	public LayerMask layerMask {
		get {
			return Utils.GetLayer(gameObject.layer);
		}
	}
	
	
	/// <summary>
	/// Starts false, so VisibilitySystem skips this object, as watcher or as prey, until something
	/// sets isActive to true.
	/// </summary>
	private bool _active = false;
	public bool isActive {
		get {
			return _active;
		}
		set {
			_active = value;
		}
	}
	
	public GameObject objectRoot {
		get {
			if ( rootObject == null ) {
				return gameObject;
			} else {
				return rootObject;
			}
		}
		set {
			rootObject = value;
		}
	}
	
	public virtual void OnEnterView(Eyes other) {
		
	}
	
	public virtual void OnExitView(Eyes other) {
		
	}

	
	void OnDrawGizmosSelected() {
				
		// Turns the cosine threshold back into a half-angle in degrees, for example Acos(0.5)
		// gives 60 degrees.
		float halfAngle		= Mathf.Acos(viewingAngle) * Mathf.Rad2Deg; 
				
		// Rotates forward about the world Y axis to get the two edges of the cone.
		Vector3 right 		= Quaternion.Euler(0.0f, halfAngle, 0.0f) * forward;
		Vector3 left 		= Quaternion.Euler(0.0f, -halfAngle, 0.0f) * forward;
	
		Gizmos.DrawLine(position, position + right * viewRange);
		Gizmos.DrawLine(position, position + left * viewRange);
		
		Vector3 lastPos 	= position + right * viewRange;
		int 	detail		= 20;
				
		for ( int i = 1; i <= detail; i++ ) {
		
			// The cone's far arc is traced in 20 slerped steps from the right edge to the left
			// edge, each at viewRange.
			Vector3 currPos = position + Vector3.Slerp(right * viewRange, left * viewRange, (float) i / (float) detail);
			Gizmos.DrawLine(lastPos, currPos);
			lastPos			= currPos;
			
		}
		
	}

}
