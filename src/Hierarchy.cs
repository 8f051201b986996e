using UnityEngine;

public static class Hierarchy {
	/// <summary>
	/// The component on the first active object with the tag, or null.
	/// </summary>
	public static T GetComponentWithTag<T>(string tag) where T : Component {
		GameObject go = GameObject.FindWithTag(tag);
		return go != null ? go.GetComponent<T>() : null;
	}
}
