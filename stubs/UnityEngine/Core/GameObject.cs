// Stand-in for the Unity engine (UnityEngine.GameObject): hierarchy, components, activation, tags, messages and blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keepOnLoad;
		internal bool isPlaceholder;
		internal bool isAsset;
		internal Action<GameObject> fillCopy;
		Transform _transform;

		/// <summary>
		/// Any string can be stored here. Unity throws when a tag that is not defined in its tag
		/// manager is assigned. Unity's FindGameObjectWithTag also throws for such a tag, where
		/// this one gives null.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here. Unity reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) {
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register) {
			this.name = name;
			_transform = (Transform)AttachComponent(typeof(Transform));
			EngineLoop.Register(this);
		}

		/// <summary>A blank placeholder for missing art, a prefab or a scene object: missing children and components are made when asked for.</summary>
		public static GameObject CreatePlaceholder(string name) {
			GameObject go = new GameObject(name);
			go.isPlaceholder = true;
			return go;
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy {
			get { return !destroyed && !isAsset && activeSelfField && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (value == activeSelfField || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (!was && activeInHierarchy) EngineLoop.Activate(this);
			else if (was && !activeInHierarchy) EngineLoop.Deactivate(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		internal Component AttachComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = AttachComponent(type);
			if (isPlaceholder) Placeholder.FillSerializedFields(c, true);
			if (activeInHierarchy) EngineLoop.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			// On a placeholder, a missing concrete component type is added and returned, so this
			// gives no null there. Unity's GetComponent gives null when no such component is
			// attached.
			if (isPlaceholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
			return null;
		}
		public Component GetComponent(string type) {
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			var list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go._transform.children) Collect(child.gameObject, includeInactive, list);
		}
		/// <summary>
		/// Objects are not checked for being active here. Unity's GetComponentInParent without
		/// includeInactive returns only components on active objects.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (Transform t = _transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components) if (c is T found) return found;
			return default(T);
		}

		/// <summary>Calls the method of that name on every MonoBehaviour of this object, public or not; an IEnumerator one is started as a coroutine.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool found = false;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				MethodInfo m = EngineLoop.FindMethod(mb.GetType(), methodName, value);
				if (m == null) continue;
				found = true;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				object result = EngineLoop.Call(mb, m, args);
				if (result is System.Collections.IEnumerator e) mb.StartCoroutine(e);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in EngineLoop.Objects())
					if (go.transform.parent == null && go.name == rootName && go.activeInHierarchy) {
						if (slash < 0) return go;
						Transform t = go.transform.FindExisting(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in EngineLoop.Objects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in EngineLoop.Objects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			var list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.Objects())
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	/// <summary>What a scene or a prefab would have set: serialized GameObject and component fields still null get blank placeholders.</summary>
	public static class Placeholder {
		/// <param name="blank">The component is on a blank placeholder: its string arrays, which the prefab would have sized, get a few blank entries.</param>
		public static void FillSerializedFields(Component owner, bool blank = false) {
			for (Type t = owner.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					Type ft = f.FieldType;
					if (blank && ft == typeof(string[]) && (f.GetValue(owner) == null || ((string[])f.GetValue(owner)).Length == 0)) f.SetValue(owner, new[] { "", "", "", "" });
					if (f.GetValue(owner) != null) continue;
					if (ft == typeof(GameObject)) f.SetValue(owner, Child(owner, f.Name));
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(owner, Child(owner, f.Name).GetComponent(ft));
				}
		}
		static GameObject Child(Component owner, string name) {
			GameObject go = GameObject.CreatePlaceholder(name);
			go.transform.SetParent(owner.transform, false);
			return go;
		}
	}
}
