using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sits on the scene's "Loader" object and loads the listed scenes additively at start, one after the
/// other. Each loaded scene's root object carries the scene's name; loadedScenes holds them in list order.
/// </summary>
public class AdditiveSceneLoader : MonoBehaviour
{
	public List<string> scenes = new List<string>();
	[HideInInspector]
	public List<GameObject> loadedScenes = new List<GameObject>();

	public bool ready { get; private set; }
	public float progress { get; private set; }

	IEnumerator Start()
	{
		for (int i = 0; i < scenes.Count; i++)
		{
			AsyncOperation load = Application.LoadLevelAdditiveAsync(scenes[i]);
			while (!load.isDone)
			{
				progress = (i + load.progress) / scenes.Count;
				yield return null;
			}
			loadedScenes.Add(GameObject.Find(scenes[i]));
		}
		progress = 1f;
		ready = true;
	}

	/// <summary>
	/// Yieldable: done once the loader of the current scene is ready. Returns null where there is no
	/// loader, so callers that yield on it just continue.
	/// </summary>
	public static Coroutine WaitForLoading()
	{
		AdditiveSceneLoader loader = Hierarchy.GetComponentWithTag<AdditiveSceneLoader>("Loader");
		if (loader == null)
			return null;
		return loader.StartCoroutine(loader.WaitUntilReady());
	}

	IEnumerator WaitUntilReady()
	{
		while (!ready)
			yield return null;
	}
}
