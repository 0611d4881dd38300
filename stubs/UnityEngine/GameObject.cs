// Stand-in for UnityEngine's GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform: the scene hierarchy, components and activation. Every GameObject's transform is a
// RectTransform. Lifecycle calls are made by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		readonly Transform t;

		public GameObject() : this("New Game Object") { }

		// Created in the scene, active, as in Unity.
		public GameObject(string name) {
			this.name = name;
			t = (Transform)Attach(new RectTransform());
			EngineHost.objects.Add(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }

		// False for prefabs (objects not in the scene) and destroyed objects.
		public bool activeInHierarchy {
			get {
				if (destroyed) { return false; }
				for (Transform x = t; x != null; x = x.parent) {
					if (!x.gameObject.activeSelfValue || x.gameObject.isPrefab) { return false; }
				}
				return true;
			}
		}

		public void SetActive(bool value) {
			if (value != activeSelfValue) { EngineHost.ChangeActivation(this, () => activeSelfValue = value); }
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T r) { return r; }
			}
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) { return c; }
			}
			return null;
		}

		public T[] GetComponents<T>() {
			var list = new List<T>();
			foreach (Component c in components) {
				if (c is T r) { list.Add(r); }
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Awake (and OnEnable) at once if the object is active in the scene and the host is not loading.
		public Component AddComponent(Type type) {
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (activeInHierarchy) { EngineHost.Activate(c); }
			return c;
		}

		internal Component Attach(Component c) {
			c.go = this;
			components.Add(c);
			return c;
		}

		// Active scene objects only.
		public static GameObject Find(string name) {
			foreach (GameObject go in EngineHost.objects) {
				if (go.name == name && go.activeInHierarchy) { return go; }
			}
			return null;
		}
	}

	public class Component : Object {
		internal GameObject go;

		// Touches no engine state: a component may be made with `new` (it then equals null).
		public Component() { }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) { go.name = value; } else { base.name = value; } } }
		internal override bool IsAlive { get { return !destroyed && go != null && !go.destroyed; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
	}

	public class Behaviour : Component {
		internal bool enabledValue = true;
		internal bool awoken, started, live, listed;

		public bool enabled {
			get { return enabledValue; }
			set { if (value != enabledValue) { enabledValue = value; EngineHost.EnabledChanged(this); } }
		}
	}

	public partial class MonoBehaviour : Behaviour { }

	public class Transform : Component, IEnumerable {
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// A child by name, or a path of names separated by '/'.
		public Transform Find(string n) {
			Transform found = this;
			foreach (string part in n.Split('/')) {
				found = found.children.Find(c => c.gameObject.name == part);
				if (found == null) { return null; }
			}
			return found;
		}
		// Over a snapshot, so children may be moved or destroyed while iterating.
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position {
			get { return parentT == null ? m_LocalPosition : parentT.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? m_LocalRotation : parentT.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		internal Vector3 TransformPoint(Vector3 p) {
			for (Transform x = this; x != null; x = x.parentT) {
				p = x.m_LocalRotation * Vector3.Scale(x.m_LocalScale, p) + x.m_LocalPosition;
			}
			return p;
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null) { p = parentT.InverseTransformPoint(p); }
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			Vector3 s = m_LocalScale;
			return new Vector3(s.x == 0f ? 0f : p.x / s.x, s.y == 0f ? 0f : p.y / s.y, s.z == 0f ? 0f : p.z / s.z);
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		// Moving into or out of an inactive parent gives the OnEnable/OnDisable (and Awake) Unity gives.
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 wp = position;
			Quaternion wr = rotation;
			EngineHost.ChangeActivation(gameObject, () => Attach(p));
			if (worldPositionStays) { position = wp; rotation = wr; }
		}

		internal void Attach(Transform p) {
			if (parentT != null) { parentT.children.Remove(this); }
			parentT = p;
			if (p != null) { p.children.Add(this); }
		}
	}

	// Anchors and pivot are taken as Unity's defaults (centred), where anchoredPosition is the
	// local position's x and y.
	public class RectTransform : Transform {
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchoredPosition {
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}
}
