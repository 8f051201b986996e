/*
 * A singleton component that, while enabled, runs a coroutine to decide which prey each watcher
 * can see. Each active watcher tests each active prey for range, for the view cone and for an
 * unblocked linecast. The lookup keeps the set of prey each watcher currently sees, so OnEnterView
 * and OnExitView fire once per change instead of every pass. Watcher checks are spread over
 * several frames in groups to bound the work done per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VisibilitySystem : MonoBehaviour {
	
	public LayerMask ignoreLayer;
	
	//	Singleton
	public static VisibilitySystem instance;
	
	private List<Eyes> watchers = new List<Eyes>();
	private List<Eyes> prey = new List<Eyes>(1);
	
	//	Lookup = watcher list prey seen
	private Dictionary<Eyes, List<Eyes>> lookup = new Dictionary<Eyes, List<Eyes>>();
	
	/// <summary>
	/// Roughly how many batches each pass over the watchers is split into.
	/// </summary>
	public int numberOfGroups = 5;
	
	void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// The coroutine starts on every enable, and OnDisable stops it and clears instance.
	/// </summary>
	void OnEnable() {
		instance = this;
		StartCoroutine( UpdateVisibility() );	
	}
	
	void OnDisable() {
		instance = null;	
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Creates the lookup list that UpdateEyes indexes, and Dictionary.Add throws if the same
	/// watcher subscribes twice.
	/// </summary>
	public void SubscribeWatcher(Eyes e) {
		watchers.Add(e);
		lookup.Add(e, new List<Eyes>(1));
	}
	
	public void SubscribePrey(Eyes e) {
		prey.Add(e);
	}
	
	public void UnsubscribeWatcher(Eyes e) {
		watchers.Remove(e);
		lookup.Remove(e);
	}
	
	public void UnsubscribePrey(Eyes e) {
		prey.Remove(e);
	}
	
	
	IEnumerator UpdateVisibility() {
		while ( true ) {
		
			// For example, 23 watchers and 5 groups give 4 per batch, while 6 watchers would give
			// 1, which is raised to the minimum of 2.
			int groupSize = Mathf.Max(2, watchers.Count / numberOfGroups);
			
			// Count is read again after every yield, so subscriptions made during a pass are
			// picked up within that pass.
			for ( int watcherIndex = 0, cnt = 0; watcherIndex < watchers.Count; watcherIndex++ ) {
				
				if ( watchers[watcherIndex].isActive ) {
					UpdateEyes(watchers[watcherIndex]);
					cnt++;
				}
				
				// Only active watchers advance cnt, and the check also passes while cnt is still
				// 0, so with a group size of 4 a frame ends after the 4th, 8th and later active
				// watchers.
				if ( cnt % groupSize == 0 ) {
					yield return null;
				}
				
			}
			
			// One yield per full pass, so the loop still gives up the frame when there are no
			// watchers.
			yield return null;
			
		}	
	}
	
	private void UpdateEyes(Eyes e) {
		
		// Inverted below together with the prey's mask and ignoreLayer, so colliders on those
		// layers never block the linecast.
		LayerMask orgLayer = e.layerMask;
		
		foreach ( Eyes o in prey ) {
			
			//	Skip self or when other is not active
			if ( e == o || !o.isActive ) continue;
		
			//	Masks
			LayerMask dstLayer = o.layerMask;
			
			//	Direction
			Vector3 diff = o.position - e.position;
			
			//	Distance
			float dist = diff.magnitude;
						
			//	Dot and line of sight
			if ( dist < e.viewRange && Vector3.Dot(diff / dist, e.forward) >= e.viewAngle && !Physics.Linecast(e.position, o.position, ~(
					orgLayer.value | 
					dstLayer.value | 
					ignoreLayer.value
				)) ) {
				
				//	Update state
				if ( !lookup[e].Contains(o) ) {
					// Reached when the prey is in range, its direction's dot with forward meets
					// viewAngle, and the linecast hits nothing. The prey is added before the
					// callback so a later pass does not fire it again.
					lookup[e].Add(o);
					e.OnEnterView(o);
				}
				
			} else if ( lookup[e].Contains(o) ) {
				
				// Only active prey reach this branch, and it fires once as a seen prey stops
				// passing the tests.
				lookup[e].Remove(o);
				e.OnExitView(o);
				
			}
			
		}
		
	}
		
}
