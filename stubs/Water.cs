// Stand-in for Unity's Standard Assets Water: a plain holder of its reflection and refraction texture size,
// as the engine stand-in renders nothing.
using UnityEngine;

public class Water : MonoBehaviour {
	public int m_TextureSize;
}
