using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds for a button or slider: the handler its persistent listener calls.
/// A component with public fields, so Instantiate copies it and points target at the copy.
/// </summary>
public class Binding : MonoBehaviour {
	public Component target;
	public string method;
	public string arg;

	public void Invoke() {
		MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		if (ps.Length == 1) {
			Type t = ps[0].ParameterType;
			args[0] = t.IsEnum ? Enum.Parse(t, arg) : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
		}
		object result = m.Invoke(target, args);
		// A handler that returns a coroutine is started the way a listener's call would run it.
		if (result is System.Collections.IEnumerator && target is MonoBehaviour) {
			((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
		}
	}
}

/// <summary>
/// Helpers the host builds the scene and the prefabs with.
/// </summary>
public static class Kit {
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static GameObject Obj(string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
		}
		if (!active) {
			go.SetActive(false);
		}
		return go;
	}

	/// <summary>A new child named name holding a T.</summary>
	public static T Child<T>(GameObject parent, string name, bool active = true) where T : Component {
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static FieldInfo Field(Type type, string name) {
		for (Type t = type; t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, Fields);
			if (f != null) {
				return f;
			}
		}
		throw new MissingFieldException(type.Name, name);
	}

	public static void Set(object target, string field, object value) {
		Field(target.GetType(), field).SetValue(target, value);
	}

	public static object Get(object target, string field) {
		return Field(target.GetType(), field).GetValue(target);
	}

	/// <summary>
	/// A button named Component.Method under parent; a click calls that handler (with arg when the
	/// handler takes one).
	/// </summary>
	public static Button Button(GameObject parent, Component target, string method, object arg = null, bool active = true) {
		GameObject go = Obj(target.GetType().Name + "." + method, parent, active);
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		Bind(go, target, method, arg);
		return button;
	}

	public static Binding Bind(GameObject go, Component target, string method, object arg = null) {
		Binding b = go.AddComponent<Binding>();
		b.target = target;
		b.method = method;
		b.arg = arg == null ? null : Convert.ToString(arg, CultureInfo.InvariantCulture);
		return b;
	}

	/// <summary>
	/// Fills every still empty serialized field of c whose type is a GameObject, a UI element or
	/// a component with a new child named after the field (a component child is filled in turn).
	/// Arrays, prefabs and references to other scene objects are left to the caller.
	/// </summary>
	public static void Fill(Component c) {
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(Fields)) {
				bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				if (!serialized || f.IsStatic || f.GetValue(c) as UnityEngine.Object != null) {
					continue;
				}
				if (f.FieldType == typeof(GameObject)) {
					f.SetValue(c, Obj(f.Name, c.gameObject));
				} else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) {
					Component child = Obj(f.Name, c.gameObject).AddComponent(f.FieldType);
					f.SetValue(c, child);
					if (child is MonoBehaviour && !(child is Graphic) && !(child is Selectable)) {
						Fill(child);
					}
				}
			}
		}
	}

	/// <summary>n children named name0.. each holding a T, filled.</summary>
	public static T[] Many<T>(GameObject parent, string name, int n) where T : Component {
		T[] items = new T[n];
		for (int i = 0; i < n; i++) {
			items[i] = Child<T>(parent, name + i);
			if (items[i] is MonoBehaviour && !(items[i] is Graphic)) {
				Fill(items[i]);
			}
		}
		return items;
	}

	/// <summary>A blank sprite named name (the slot it fills).</summary>
	public static Sprite Sprite(string name) {
		Sprite s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}
}
