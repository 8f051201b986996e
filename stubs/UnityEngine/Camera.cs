// Stand-in for the Unity engine (UnityEngine.dll): cameras as holders of their view (a perspective from the field
// of view, the screen's aspect and the clip planes), the main camera (the first enabled one tagged "MainCamera")
// and screen-to-world placement. Nothing is rendered.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		public static Camera[] allCameras { get { return System.Array.FindAll(System.Array.ConvertAll(FindObjectsOfType(typeof(Camera)), c => (Camera)c), c => c.enabled); } }
		public static Camera main { get { return System.Array.Find(allCameras, c => c.CompareTag("MainCamera")); } }

		float halfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }
		public Matrix4x4 projectionMatrix {
			get {
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f / (halfHeight * aspect); m.m11 = 1f / halfHeight;
				m.m22 = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane); m.m23 = -2f * farClipPlane * nearClipPlane / (farClipPlane - nearClipPlane);
				m.m32 = -1f;
				return m;
			}
		}
		/// <summary>A screen point (pixels from the bottom left; z the distance ahead of the camera) in the world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = halfHeight * p.z;
			Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * h * aspect, (p.y / Screen.height * 2f - 1f) * h, p.z);
			return transform.position + transform.rotation * local;
		}
	}
}
