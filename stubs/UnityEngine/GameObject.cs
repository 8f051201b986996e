// Stand-in for the Unity engine (UnityEngine.dll): GameObject with tags, layers, activation, components
// and the SendMessage family.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		/// <summary>Every live scene object, in creation order (prefabs are not in it).</summary>
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isPrefab;
		Transform m_Transform;
		/// <summary>
		/// Any string can be assigned here, while Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			m_Transform = (Transform)AddComponentInternal(typeof(Transform), false);
			if (PlayerLoop.buildingPrefab > 0) isPrefab = true;
			else all.Add(this);
		}
		public GameObject(string name, params Type[] types) : this(name) {
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }

		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy {
			get {
				// A destroyed object reads as inactive here, while Unity throws a
				// MissingReferenceException when a destroyed object is used.
				if (destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfField) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) {
			if (activeSelfField == value) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
			activeSelfField = value;
			for (int i = 0; i < tree.Count; i++)
				if (before[i] != tree[i].activeInHierarchy) tree[i].ActivationChanged();
		}
		public void SetActiveRecursively(bool value) {
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
			foreach (GameObject g in tree) g.activeSelfField = value;
			for (int i = 0; i < tree.Count; i++)
				if (before[i] != tree[i].activeInHierarchy) tree[i].ActivationChanged();
		}
		internal void Collect(List<GameObject> list) {
			list.Add(this);
			foreach (Transform c in m_Transform.children.ToArray()) c.gameObject.Collect(list);
		}
		void ActivationChanged() {
			bool on = activeInHierarchy;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).ActiveChanged(on);
		}

		// components
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) { return AddComponentInternal(t, true); }
		internal Component AddComponentInternal(Type t, bool fill) {
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			if (fill) FillFields(c);
			if (c is MonoBehaviour) PlayerLoop.Added((MonoBehaviour)c);
			return c;
		}
		/// <summary>Gives null serialized fields of list, array or [Serializable] class type an empty value, as a scene-loaded component has.</summary>
		static void FillFields(Component c) {
			for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Type ft = f.FieldType;
					if (f.GetValue(c) != null || !IsSerialized(f) || ft == typeof(string) || ft.IsValueType || typeof(Object).IsAssignableFrom(ft)) continue;
					if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (!ft.IsAbstract && !ft.IsInterface) f.SetValue(c, Activator.CreateInstance(ft, true));
				}
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type t) {
			foreach (Component c in components) if (t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T) found.Add((T)(object)c);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}
		public Component GetComponentInChildren(Type t) {
			Component[] found = GetComponentsInChildren(t);
			return found.Length > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}
		public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) {
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			List<Component> found = new List<Component>();
			foreach (GameObject g in tree)
				if (includeInactive || g.activeInHierarchy)
					foreach (Component c in g.components) if (t.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		// finding
		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in all)
					if (g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy) {
						Transform t = parts.Length > 1 ? g.transform.Find(parts[1]) : g.transform;
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject g in all) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, and FindGameObjectsWithTag gives an
		/// empty array, while Unity throws for an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject g in all) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return all.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		// messages
		public void SendMessage(string m) { SendMessage(m, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string m, object v) { SendMessage(m, v, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string m, SendMessageOptions o) { SendMessage(m, null, o); }
		public void SendMessage(string m, object v, SendMessageOptions o) {
			if (!Deliver(m, v) && o == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + m + " has no receiver!");
		}
		public void SendMessageUpwards(string m) { SendMessageUpwards(m, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string m, object v) { SendMessageUpwards(m, v, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string m, object v, SendMessageOptions o) {
			bool any = false;
			for (Transform t = m_Transform; t != null; t = t.parent) any |= t.gameObject.Deliver(m, v);
			if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
		}
		bool Deliver(string m, object v) {
			if (!activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				MethodInfo method = PlayerLoop.FindMethod(b.GetType(), m, v);
				if (method == null) continue;
				any = true;
				ParameterInfo[] ps = method.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { PlayerLoop.Convert(v, ps[0].ParameterType) };
				PlayerLoop.Call(b, method, args);
			}
			return any;
		}

		internal override void DestroyNow() {
			if (destroyed) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour) ((MonoBehaviour)c).OnRemoved();
			if (m_Transform.parent != null) m_Transform.parent.children.Remove(m_Transform);
			foreach (GameObject g in tree) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				all.Remove(g);
			}
		}
	}
}
