/*
 * Pauses the giraffe found on this object's parents while anything overlaps the trigger. Entries
 * and exits are counted, so walking resumes only once the count is back to zero; with two cars
 * inside, one leaving keeps it stopped.
 */
using UnityEngine;

public class GiraffeForwardTrigger: MonoBehaviour {
	Giraffe giraffe;
	
	void Start() {
		giraffe = Utils.GetComponentInParents<Giraffe>(transform);
	}
	
	int enterers = 0;
	
	void OnTriggerEnter() {
		enterers++;
		giraffe.StopWalk();
	}

	void OnTriggerExit() {
		enterers--;
		if (enterers == 0)
			giraffe.ResumeWalk();
	}
}
