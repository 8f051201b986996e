using UnityEngine;

[System.Serializable]
public class AnimationEntry {
	public string name;
	public float fadeInTime = 0.3f;
	[SerializeField]
	float _speed = 1f;
	[System.NonSerialized]
	public Animation animation;

	/// <summary>
	/// Setting it also sets the clip's state speed.
	/// </summary>
	public float speed {
		get { return _speed; }
		set {
			_speed = value;
			if (animation != null && animation[name] != null)
				animation[name].speed = value;
		}
	}
}
