/*
 * Records which objects have entered and exited through OnEnter and OnExit; an exit by an object
 * that had entered clears it from both lists, while an unmatched exit stays recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ramp : MonoBehaviour
{
	List<GameObject> enterers;
	List<GameObject> exiters;

	void Awake()
	{
		enterers = new List<GameObject>();
		exiters = new List<GameObject>();
	}

	public void OnEnter(GameObject enterer)
	{
		if (!enterers.Contains(enterer)){
			enterers.Add(enterer);
		}
	}

	public void OnExit(GameObject exiter)
	{
		if (!exiters.Contains(exiter)){
			exiters.Add(exiter);
		}

		CheckJump(exiter);
	}

	void CheckJump(GameObject exiter)
	{
		if (enterers.Contains(exiter)){
			enterers.Remove(exiter);
			exiters.Remove(exiter);
		}
	}
}
