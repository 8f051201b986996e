using UnityEngine;

/// <summary>
/// Maps a progress in [0, 1] onto an eased one; one instance for each EasingType.
/// </summary>
public class EasingFunction {
	public static readonly EasingFunction easeIn = new EasingFunction(t => t * t);
	public static readonly EasingFunction easeOut = new EasingFunction(t => t * (2f - t));
	public static readonly EasingFunction easeInOut = new EasingFunction(t => Mathf.SmoothStep(0f, 1f, t));
	public static readonly EasingFunction easeInOutMild = new EasingFunction(t => Mathf.Lerp(t, Mathf.SmoothStep(0f, 1f, t), 0.5f));

	System.Func<float, float> function;

	EasingFunction(System.Func<float, float> function) {
		this.function = function;
	}

	public float Ease(float t) {
		return function(Mathf.Clamp01(t));
	}
}
