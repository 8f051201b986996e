// Stand-in for the Unity engine (UnityEngine.dll): renderers, line renderers, projectors, shaders and
// materials as plain holders of the values the scripts set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Rendering classes here only hold the values set on them; Shader.Find always gives a new
	/// shader of the asked name, where Unity gives null for a name no shader has, and isSupported
	/// is always true.
	/// </summary>
	public class Shader : Object {
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
		public bool isSupported { get { return true; } }
	}

	public class Material : Object {
		public Shader shader;
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Material source) { name = source.name; shader = source.shader; properties = new Dictionary<string, object>(source.properties); }
		public Material(Shader shader) { this.shader = shader; }
		public Material(string contents) { shader = Shader.Find(contents); }

		T Get<T>(string prop, T def) { object v; return properties.TryGetValue(prop, out v) ? (T)v : def; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Color GetColor(string prop) { return Get(prop, Color.white); }
		public void SetColor(string prop, Color c) { properties[prop] = c; }
		public void SetFloat(string prop, float f) { properties[prop] = f; }
		public void SetVector(string prop, Vector4 v) { properties[prop] = v; }
		public Texture GetTexture(string prop) { return Get<Texture>(prop, null); }
		public void SetTexture(string prop, Texture t) { properties[prop] = t; }
		public Vector2 GetTextureOffset(string prop) { return Get(prop + "_Offset", Vector2.zero); }
		public void SetTextureOffset(string prop, Vector2 v) { properties[prop + "_Offset"] = v; }
		public Vector2 GetTextureScale(string prop) { return Get(prop + "_Scale", Vector2.one); }
		public void SetTextureScale(string prop, Vector2 v) { properties[prop + "_Scale"] = v; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		/// <summary>Whether a camera saw it in the last render step.</summary>
		public bool isVisible { get; internal set; }
		public Material[] sharedMaterials = new Material[1];
		bool instanced;
		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>The renderer's own copies of its materials, made at the first use, as in Unity.</summary>
		public Material[] materials {
			get {
				if (!instanced) {
					instanced = true;
					sharedMaterials = System.Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
				}
				// Gives back the stored array itself, so writing into it changes this renderer's
				// materials; Unity returns a copy of the array each time.
				return sharedMaterials;
			}
			set { sharedMaterials = value; instanced = true; }
		}
		public Material material {
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { sharedMaterial = value; instanced = true; }
		}
		/// <summary>
		/// A zero-size box at the object's position, unlike Unity, which bounds the rendered
		/// geometry in world space.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	/// <summary>Projects its material onto what lies in its frustum (nothing is drawn).</summary>
	public class Projector : Behaviour {
		public Material material;
		public float fieldOfView, orthoGraphicSize;
	}
}
