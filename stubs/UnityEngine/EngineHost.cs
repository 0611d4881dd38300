// Stand-in for Unity's player loop, driven by the host: the scene registry, prefabs, lifecycle
// calls (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, application messages), the
// simulated clock and injected touches. host/Program.cs drives it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineHost {
		// While true, components of scene objects get no Awake/OnEnable until FinishLoading.
		public static bool Loading;
		public static float FrameLength = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static double clock;
		internal static int frame;
		internal static bool touching;
		internal static Touch touch;

		// Awake (then OnEnable) for every component of every active scene object, in creation order.
		public static void FinishLoading() {
			Loading = false;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.components.ToArray()) { Activate(c); }
			}
		}

		// Out of the scene: no lifecycle calls, no Update, never found by FindObjectOfType.
		public static void MakePrefab(GameObject go) {
			go.transform.Attach(null);
			go.isPrefab = true;
			foreach (GameObject g in Subtree(go)) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour b) { b.live = false; Coroutine.StopAll(b); }
				}
			}
		}

		public static void RegisterPrefab(string path, GameObject go) {
			MakePrefab(go);
			prefabs[path] = go;
		}

		// One frame: clock, Start for new components, Update for active ones, coroutines resume,
		// then destroyed objects leave the scene.
		public static void Step() {
			FlushDestroy();
			frame++;
			clock += FrameLength;
			live.RemoveAll(b => { if (b.live) { return false; } b.listed = false; return true; });
			MonoBehaviour[] snapshot = live.ToArray();
			foreach (MonoBehaviour b in snapshot) {
				if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
			}
			foreach (MonoBehaviour b in snapshot) {
				if (b.live && b.started) { Call(b, "Update"); }
			}
			Coroutine.ResumeAll();
			FlushDestroy();
		}

		public static void Run(float seconds) {
			double end = clock + seconds;
			while (clock < end - 1e-6) { Step(); }
		}

		// Host code runs between frames, so objects destroyed so far leave the scene first.
		public static List<GameObject> SceneRoots() {
			FlushDestroy();
			return objects.FindAll(go => !go.destroyed && !go.isPrefab && go.transform.parent == null);
		}

		public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
		public static void SendApplicationQuit() { Broadcast("OnApplicationQuit"); }

		public static void SetTouch(TouchPhase phase, Vector2 position) {
			touching = true;
			touch = new Touch { phase = phase, position = position };
		}

		public static void ClearTouch() { touching = false; }

		static void Broadcast(string message, params object[] args) {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour b && b.awoken) { Call(b, message, args); }
				}
			}
		}

		internal static List<GameObject> Subtree(GameObject root) {
			var list = new List<GameObject>();
			Collect(root.transform, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list) {
			list.Add(t.gameObject);
			foreach (Transform c in t.children) { Collect(c, list); }
		}

		// Runs a change to activeSelf or parent and gives every object whose activeInHierarchy
		// changed its Awake/OnEnable or OnDisable (and stops its coroutines), parents first.
		internal static void ChangeActivation(GameObject root, Action change) {
			List<GameObject> tree = Subtree(root);
			bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++) {
				bool now = tree[i].activeInHierarchy;
				if (now == before[i]) { continue; }
				foreach (Component c in tree[i].components.ToArray()) {
					if (now) { Activate(c); } else { Deactivate(c, true); }
				}
			}
		}

		internal static void ActivateTree(GameObject root) {
			foreach (GameObject g in Subtree(root)) {
				foreach (Component c in g.components.ToArray()) { Activate(c); }
			}
		}

		// Awake once (even when disabled), then OnEnable if enabled.
		internal static void Activate(Component c) {
			if (Loading || !(c is MonoBehaviour b) || !b.IsAlive || !b.gameObject.activeInHierarchy) { return; }
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabledValue && !b.live && b.IsAlive && b.gameObject.activeInHierarchy) {
				b.live = true;
				if (!b.listed) { b.listed = true; live.Add(b); }
				Call(b, "OnEnable");
			}
		}

		internal static void Deactivate(Component c, bool stopCoroutines) {
			if (!(c is MonoBehaviour b)) { return; }
			if (b.live) { b.live = false; Call(b, "OnDisable"); }
			if (stopCoroutines) { Coroutine.StopAll(b); }
		}

		// Disabling a component does not stop its coroutines (Unity's rule); deactivating its object does.
		internal static void EnabledChanged(Behaviour b) {
			if (Loading || !b.gameObject.activeInHierarchy) { return; }
			if (b.enabledValue) { Activate(b); } else { Deactivate(b, false); }
		}

		internal static void FlushDestroy() {
			while (pendingDestroy.Count > 0) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) {
					if (o.destroyed) { continue; }
					if (o is GameObject go) {
						DestroyNow(go);
					} else if (o is Component c && !(c is Transform)) {
						Deactivate(c, true);
						if (c is MonoBehaviour b && b.awoken) { Call(b, "OnDestroy"); }
						c.gameObject.components.Remove(c);
						c.destroyed = true;
					}
				}
			}
		}

		static void DestroyNow(GameObject go) {
			List<GameObject> tree = Subtree(go);
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToArray()) { Deactivate(c, true); }
			}
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToArray()) {
					if (c is MonoBehaviour b && b.awoken) { Call(b, "OnDestroy"); }
				}
			}
			go.transform.Attach(null);
			foreach (GameObject g in tree) {
				g.destroyed = true;
				foreach (Component c in g.components) { c.destroyed = true; }
			}
			objects.RemoveAll(g => g.destroyed);
		}

		// Lifecycle methods are found by name on the component's class or a base class, public or not.
		static void Call(MonoBehaviour b, string name, params object[] args) {
			Type type = b.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				Type[] sig = args.Length == 0 ? Type.EmptyTypes : new[] { typeof(bool) };
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
				}
				methods[(type, name)] = m;
			}
			if (m == null) { return; }
			try {
				m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}
	}
}
