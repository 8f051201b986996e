// Stand-in for the Unity engine (UnityEngine.dll): cameras, with the projection between world and screen
// worked out from the camera's transform, field of view, clip planes and pixel size (the screen, or the
// target texture). Nothing is rendered: Render and RenderWithShader draw nothing.
namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Nothing = 4 }

	public class Camera : Behaviour {
		public float fov = 60f, nearClipPlane = 0.3f, depth;
		internal float farClipPlane = 1000f, orthographicSize = 5f;
		public bool isOrthoGraphic;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		/// <summary>The enabled cameras of active objects.</summary>
		public static Camera[] allCameras {
			get { return System.Array.FindAll(System.Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o), c => c.enabled); }
		}

		internal float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		internal float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		/// <summary>Half the view's height at distance z in front of the camera.</summary>
		float HalfHeight(float z) { return isOrthoGraphic ? orthographicSize : z * Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad); }

		/// <summary>From the camera's space to clip space, as OpenGL (the view looks down -z).</summary>
		public Matrix4x4 projectionMatrix {
			get {
				Matrix4x4 m = Matrix4x4.zero;
				float n = nearClipPlane, f = farClipPlane, aspect = pixelWidth / pixelHeight;
				if (isOrthoGraphic) {
					m.m00 = 1f / (orthographicSize * aspect); m.m11 = 1f / orthographicSize;
					m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f;
				} else {
					float c = 1f / Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);
					m.m00 = c / aspect; m.m11 = c;
					m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f;
				}
				return m;
			}
		}
		/// <summary>Screen points are in pixels from the bottom left, with z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 local = transform.InverseTransformDirection(p - transform.position);
			float h = HalfHeight(local.z), w = h * pixelWidth / pixelHeight;
			return new Vector3((local.x / w + 1f) * 0.5f * pixelWidth, (local.y / h + 1f) * 0.5f * pixelHeight, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			float h = HalfHeight(s.z), w = h * pixelWidth / pixelHeight;
			Vector3 local = new Vector3((s.x / pixelWidth * 2f - 1f) * w, (s.y / pixelHeight * 2f - 1f) * h, s.z);
			return transform.position + transform.TransformDirection(local);
		}

		/// <summary>Whether a world box is at least partly in the view frustum: not all its corners beyond one of its six planes.</summary>
		internal bool Sees(Bounds b) {
			int[] beyond = new int[6];
			for (int i = 0; i < 8; i++) {
				Vector3 p = transform.InverseTransformDirection(b.min + Vector3.Scale(b.size, new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1)) - transform.position);
				float h = HalfHeight(p.z), w = h * pixelWidth / pixelHeight;
				if (p.z < nearClipPlane) beyond[0]++;
				if (p.z > farClipPlane) beyond[1]++;
				if (p.x < -w) beyond[2]++;
				if (p.x > w) beyond[3]++;
				if (p.y < -h) beyond[4]++;
				if (p.y > h) beyond[5]++;
			}
			return System.Array.IndexOf(beyond, 8) < 0;
		}

		public void Render() { }
		public void RenderWithShader(Shader shader, string replacementTag) { }
	}

	/// <summary>The camera's layer that draws GUIText and GUITexture.</summary>
	public class GUILayer : Behaviour { }
}
