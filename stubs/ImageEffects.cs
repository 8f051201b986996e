// Stand-in for Unity's Standard Assets image effects that the game's camera effects drive: plain holders of their
// strength; nothing is drawn.
using UnityEngine;

public class ColorCorrectionEffect : MonoBehaviour {
	public float lerp;
}

public class MotionBlur : MonoBehaviour {
	public float blurAmount = 0.8f;
}
