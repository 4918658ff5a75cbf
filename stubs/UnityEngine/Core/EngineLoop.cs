// Stand-in for the Unity engine's player loop: the host calls Step() once a frame. Runs Awake/OnEnable/Start/Update/LateUpdate/
// OnDisable/OnDestroy, coroutines, Invoke, Destroy and scene loads, on a clock that moves a fixed step per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		class Invocation { public MonoBehaviour owner; public string name; public float time; }
		class Delayed { public Object obj; public float time; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Delayed> destroyQueue = new List<Delayed>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string pendingScene;

		/// <summary>Seconds of game time a frame.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>The active scene's name.</summary>
		public static string ActiveScene = "";
		/// <summary>Called after a scene load, with the scene's name: the host fills the scene here.</summary>
		public static Action<string> SceneLoaded;
		/// <summary>Exceptions thrown by the game's code inside the loop (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static GameObject[] Objects() { return objects.ToArray(); }

		/// <summary>Forgets every object, coroutine and Invoke and sets the clock back, for a fresh start.</summary>
		public static void Reset() {
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); Errors.Clear();
			pendingScene = null; ActiveScene = "";
			Time.time = 0f; Time.realtimeSinceStartup = 0f; Time.frameCount = 0; Time.deltaTime = 0f; Time.timeScale = 1f;
		}

		public static void LoadScene(string name) { pendingScene = name; }

		/// <summary>Activates the objects of a scene together, as a scene load does: each can find the others from its Awake.</summary>
		public static void ActivateTogether(IEnumerable<GameObject> scene) {
			var list = new List<GameObject>(scene);
			foreach (GameObject go in list) go.activeSelfField = true;
			foreach (GameObject go in list) Activate(go);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step() {
			// Each frame lasts FrameTime scaled by timeScale, and realtimeSinceStartup also moves
			// a fixed FrameTime, where Unity measures real frame time. FixedUpdate, physics and
			// rendering are never run.
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;

			RunStarts();
			// Update runs in the order the objects were registered and their components added.
			// Unity follows the project's script execution order instead.
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "Update");
			foreach (Invocation inv in invokes.ToArray()) {
				if (inv.time > Time.time || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				// A name with no matching method is skipped without a message, where Unity logs
				// that the Invoke couldn't be called.
				if (!inv.owner.destroyed) CallMessage(inv.owner, inv.name);
			}
			foreach (Coroutine c in coroutines.ToArray()) if (Ready(c, false)) Advance(c);
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate");
			foreach (Coroutine c in coroutines.ToArray()) if (Ready(c, true)) Advance(c);

			foreach (Delayed d in destroyQueue.ToArray())
				if (d.time <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }

			// The old scene goes at the end of the frame in which LoadScene was called. The new
			// scene's content comes only from the SceneLoaded callback, not from any scene file.
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject go in Objects())
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				ActiveScene = scene;
				SceneLoaded?.Invoke(scene);
			}
		}

		/// <summary>Sends a message (such as OnApplicationPause or OnApplicationQuit) to every active component.</summary>
		public static void SendToAll(string message, object value) {
			foreach (MonoBehaviour mb in Behaviours()) {
				if (!mb.isActiveAndEnabled) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, value);
				if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void RunStarts() {
			for (bool any = true; any; ) {
				any = false;
				foreach (MonoBehaviour mb in Behaviours()) {
					if (mb.started || !mb.awakened || !mb.isActiveAndEnabled) continue;
					mb.started = true; any = true;
					if (CallMessage(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
				}
			}
		}

		// lifecycle
		internal static void Activate(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Awaken(c);
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}
		internal static void Awaken(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (!b.awakened) { b.awakened = true; CallMessage(b, "Awake"); }
			if (b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
		}
		internal static void Enable(Behaviour b) {
			if (b.enableCalled) return;
			b.enableCalled = true;
			CallMessage(b, "OnEnable");
		}
		internal static void Disable(Behaviour b) {
			if (!b.enableCalled) return;
			b.enableCalled = false;
			CallMessage(b, "OnDisable");
		}
		internal static void Deactivate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c is Behaviour b) Disable(b);
				if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void Destroy(Object obj, float t) {
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			destroyQueue.Add(new Delayed { obj = obj, time = Time.time + t });
		}
		internal static void DestroyNow(Object obj) {
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go) {
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				go.transform.parent = null;
				objects.Remove(go);
			} else if (obj is Component c && !(c is Transform)) {
				if (c is Behaviour b) { Disable(b); if (b.awakened) CallMessage(b, "OnDestroy"); }
				Forget(c);
				c.gameObject.components.Remove(c);
			} else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go) {
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				if (c is Behaviour b && b.awakened) CallMessage(b, "OnDestroy");
				Forget(c);
			}
			go.destroyed = true;
			if (go.transform.parent != null) objects.Remove(go);
		}
		static void Forget(Component c) {
			c.destroyed = true;
			if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); invokes.RemoveAll(i => i.owner == mb); }
		}

		// coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which) {
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}
		static bool Ready(Coroutine c, bool endOfFramePhase) {
			if (c.done || c.endOfFrame != endOfFramePhase || Time.frameCount < c.resumeFrame || Time.time < c.resumeTime) return false;
			if (c.waitOn is Coroutine other) return other.done;
			if (c.waitOn is CustomYieldInstruction y) return !y.keepWaiting;
			return true;
		}
		static void Advance(Coroutine c) {
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report(ex); more = false; c.stack.Clear(); }
				if (c.done) return;
				if (!more) {
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				object y = top.Current;
				c.waitOn = null; c.endOfFrame = false; c.resumeTime = 0f; c.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) { c.endOfFrame = true; c.resumeFrame = Time.frameCount; }
				else if (y is Coroutine other) { if (!other.done) c.waitOn = other; }
				else if (y is CustomYieldInstruction cy) c.waitOn = cy;
				else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				return;
			}
		}

		// Invoke
		internal static void AddInvoke(MonoBehaviour owner, string name, float time) {
			invokes.Add(new Invocation { owner = owner, name = name, time = Time.time + time });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string name) {
			invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string name) {
			return invokes.Exists(i => i.owner == (object)owner && (name == null || i.name == name));
		}

		// reflection
		internal static MethodInfo FindMethod(Type type, string name, object value) {
			int want = value == null ? 0 : 1;
			var key = (type, name, want);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && best == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.GetParameters().Length > 1) continue;
					if (best == null || m.GetParameters().Length == want) best = m;
				}
			methods[key] = best;
			return best;
		}
		static object CallMessage(Component c, string name) {
			MethodInfo m = FindMethod(c.GetType(), name, null);
			// A method with one parameter is called here with null, where Unity refuses Start,
			// Update and similar messages that take parameters and logs a script error.
			return m == null ? null : Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { null });
		}
		internal static object Call(Component target, MethodInfo m, object[] args) {
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex) { Report(ex.InnerException); return null; }
		}
		static void Report(Exception ex) {
			Errors.Add(ex);
			Console.Error.WriteLine(ex);
		}
	}
}
