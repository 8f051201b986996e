using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class Utils {
	public static Vector3 FlattenY(Vector3 v) {
		return new Vector3(v.x, 0f, v.z);
	}

	public static T PickRandom<T>(this IList<T> items) {
		return items[Random.Range(0, items.Count)];
	}

	/// <summary>
	/// Picks an item with a chance proportional to its weight; a missing weight counts as 0.
	/// </summary>
	public static T PickRandom<T>(List<T> items, List<float> weights) {
		float total = 0f;
		for (int i = 0; i < items.Count && i < weights.Count; i++)
			total += weights[i];
		float pick = Random.value * total;
		for (int i = 0; i < items.Count && i < weights.Count; i++) {
			if (weights[i] > 0f && pick <= weights[i])
				return items[i];
			pick -= weights[i];
		}
		return default(T);
	}

	public static T PickRandomAndRemove<T>(List<T> items) {
		int i = Random.Range(0, items.Count);
		T item = items[i];
		items.RemoveAt(i);
		return item;
	}

	/// <summary>
	/// The component on the transform itself or the nearest ancestor that has one.
	/// </summary>
	public static T GetComponentInParents<T>(Transform t) where T : Component {
		for (; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}

	public static Vector2 Center(Rect r) {
		return r.center;
	}

	public static LayerMask GetLayer(string name) {
		return Physical.GetLayer(name);
	}

	public static LayerMask GetLayer(int number) {
		return Physical.GetLayer(number);
	}

	public static float SquareWave(float t) {
		return Physical.SquareWave(t);
	}

	public static void SafeDestroy(GameObject go) {
		if (go != null)
			Object.Destroy(go);
	}

	public static Color GetColor(this Material mat) {
		return mat.color;
	}

	public static void SetColor(this Material mat, Color c) {
		mat.color = c;
	}

	/// <summary>
	/// Wraps an index into [0, count), so -1 gives the last and count the first.
	/// </summary>
	public static int Cycle(int index, int count) {
		return ((index % count) + count) % count;
	}

	public static int CyclicAdd(int value, int delta, int count) {
		return Cycle(value + delta, count);
	}

	/// <summary>
	/// The enum value step places further on, wrapping at either end.
	/// </summary>
	public static object CycleEnum(System.Enum value, int step) {
		System.Array values = System.Enum.GetValues(value.GetType());
		return values.GetValue(Cycle(System.Array.IndexOf(values, value) + step, values.Length));
	}

	static Dictionary<Renderer, Stack<Material>> pushedMaterials = new Dictionary<Renderer, Stack<Material>>();

	/// <summary>
	/// Gives the renderer its own copy of the material, keeping the previous one for PopMaterial.
	/// </summary>
	public static Material PushMaterial(Renderer r, Material mat) {
		if (!pushedMaterials.ContainsKey(r))
			pushedMaterials[r] = new Stack<Material>();
		pushedMaterials[r].Push(r.sharedMaterial);
		Material copy = new Material(mat);
		r.material = copy;
		return copy;
	}

	public static void PopMaterial(Renderer r) {
		Stack<Material> stack;
		if (pushedMaterials.TryGetValue(r, out stack) && stack.Count > 0)
			r.material = stack.Pop();
	}

	public static bool ApproximatelyEqual(Vector3 a, Vector3 b) {
		return (a - b).sqrMagnitude < 1e-6f;
	}

	/// <summary>
	/// Whether the number is long enough to have a digit at place digit (0 is the ones, and 0 has one).
	/// </summary>
	public static bool HasDigit(int number, int digit) {
		return digit == 0 || Mathf.Abs(number) >= (int)Mathf.Pow(10, digit);
	}

	public static int GetDigit(int number, int digit) {
		return Mathf.Abs(number) / (int)Mathf.Pow(10, digit) % 10;
	}

	/// <summary>
	/// Where the line through a0 and a1 meets the line through b0 and b1 (the middle of their closest
	/// points when they pass each other).
	/// </summary>
	public static Vector3 FindIntersect(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1) {
		Vector3 da = a1 - a0, db = b1 - b0, w = a0 - b0;
		float a = Vector3.Dot(da, da), b = Vector3.Dot(da, db), c = Vector3.Dot(db, db);
		float d = Vector3.Dot(da, w), e = Vector3.Dot(db, w);
		float denom = a * c - b * b;
		if (Mathf.Abs(denom) < 1e-6f)
			return (a0 + b0) * 0.5f;
		float s = (b * e - c * d) / denom, t = (a * e - b * d) / denom;
		return (a0 + da * s + b0 + db * t) * 0.5f;
	}

	/// <summary>
	/// A box that the first Encapsulate turns into that point.
	/// </summary>
	public static Bounds GetEmptyBox() {
		return new Bounds(Vector3.zero, Vector3.one * Mathf.NegativeInfinity);
	}

	/// <summary>
	/// The point as a fraction of the box on each axis, 0 at its min and 1 at its max.
	/// </summary>
	public static Vector3 TransformToBoundsSpace(Vector3 p, Bounds b) {
		Vector3 min = b.min, size = b.size;
		return new Vector3((p.x - min.x) / size.x, (p.y - min.y) / size.y, (p.z - min.z) / size.z);
	}

	public static Vector2 TransformFromBoundsSpace(Vector2 p, Rect r) {
		return new Vector2(r.x + p.x * r.width, r.y + p.y * r.height);
	}

	/// <summary>
	/// The angle from one direction to the other in [0, 360), growing clockwise on screen.
	/// </summary>
	public static float FullAngle(Vector2 from, Vector2 to) {
		float angle = Mathf.Atan2(from.x * to.y - from.y * to.x, Vector2.Dot(from, to)) * Mathf.Rad2Deg;
		return Mathf.Repeat(angle, 360f);
	}

	/// <summary>
	/// The angle from reference to v around axis in [0, 360).
	/// </summary>
	public static float FullAngle(Vector3 v, Vector3 reference, Vector3 axis) {
		float angle = Mathf.Atan2(Vector3.Dot(axis.normalized, Vector3.Cross(reference, v)), Vector3.Dot(reference, v)) * Mathf.Rad2Deg;
		return Mathf.Repeat(angle, 360f);
	}

	public enum DrainDirection { left, right }

	/// <summary>
	/// Draws the filled fraction of a bar, cut from the rect and the texture alike; it empties towards the
	/// drain side.
	/// </summary>
	public static void SimpleStatBar(Rect r, Texture2D bar, float fraction, DrainDirection drain) {
		fraction = Mathf.Clamp01(fraction);
		float cut = r.width * (1f - fraction);
		r.width -= cut;
		if (drain == DrainDirection.right)
			r.x += cut;
		GUI.DrawTextureWithTexCoords(r, bar, new Rect(drain == DrainDirection.right ? 1f - fraction : 0f, 0f, fraction, 1f), true);
	}

	/// <summary>
	/// Runs the scene loads; kept across loads.
	/// </summary>
	class SceneLoading : MonoBehaviour { }
	static SceneLoading sceneLoading;

	static Coroutine RunLoad(IEnumerator load) {
		if (sceneLoading == null) {
			sceneLoading = new GameObject("SceneLoading").AddComponent<SceneLoading>();
			Object.DontDestroyOnLoad(sceneLoading);
		}
		return sceneLoading.StartCoroutine(load);
	}

	/// <summary>
	/// Yieldable: done once the scene has replaced the current one.
	/// </summary>
	public static Coroutine LoadScene(string name) {
		Application.LoadLevel(name);
		return RunLoad(WaitWhileLoading());
	}

	static IEnumerator WaitWhileLoading() {
		while (Application.isLoadingLevel)
			yield return null;
	}

	/// <summary>
	/// Yieldable: done once the scene has been added to the current one.
	/// </summary>
	public static Coroutine LoadSceneAdditive(string name) {
		Application.LoadLevelAdditive(name);
		return RunLoad(WaitWhileLoading());
	}
}
