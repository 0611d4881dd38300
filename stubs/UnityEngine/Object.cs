// Stand-in for UnityEngine.Object: Unity's null semantics (a destroyed object, or a component made
// with `new` and never attached, equals null), Instantiate (deep copy of a hierarchy with its
// serialized fields, references inside the copy remapped), Destroy (deferred to the end of the
// frame, as Unity does) and FindObjectOfType over the active scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsAlive { get { return !destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.IsAlive; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// Reference equality here, so a destroyed object's Equals(null) is false, while Unity's
		/// Equals follows the same null rules as == and gives true.
		/// </summary>
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroyed at the end of the frame; until then it stays in the scene and != null.
		public static void Destroy(Object obj) {
			if (!IsNull(obj)) { EngineHost.pendingDestroy.Add(obj); }
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in EngineHost.objects) {
				if (go.destroyed || !go.activeInHierarchy) { continue; }
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) { return c; }
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Clone(original, null, true, false, Vector3.zero, Quaternion.identity);
		}
		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			return (T)Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
			return (T)Clone(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Clone(original, null, true, true, position, rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			return (T)Clone(original, parent, true, true, position, rotation);
		}

		static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot) {
			if (IsNull(original)) { throw new ArgumentException("The Object you want to instantiate is null."); }
			// Only a GameObject or a component can be copied here: any other Object throws an
			// InvalidCastException, where Unity copies the object itself.
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			List<GameObject> sources = EngineHost.Subtree(srcRoot);
			foreach (GameObject src in sources) {
				var copy = new GameObject(src == srcRoot ? src.name + "(Clone)" : src.name);
				copy.activeSelfValue = src.activeSelfValue;
				map[src] = copy;
				if (src != srcRoot) { copy.transform.Attach(((GameObject)map[src.transform.parent.gameObject]).transform); }
				foreach (Component c in src.components) {
					Component cc = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
					map[c] = cc;
					pairs.Add(new KeyValuePair<Component, Component>(c, cc));
				}
			}
			foreach (var p in pairs) {
				CopyFields(p.Key, p.Value, map, 0);
				if (p.Key is Behaviour b) { ((Behaviour)p.Value).enabledValue = b.enabledValue; }
			}
			// No parent: the original's world pose; a parent keeps the local values unless worldStays.
			Transform root = ((GameObject)map[srcRoot]).transform;
			Vector3 wp = setPose ? pos : srcRoot.transform.position;
			Quaternion wr = setPose ? rot : srcRoot.transform.rotation;
			if (parent != null) { root.Attach(parent); }
			if (parent == null || worldStays) { root.position = wp; root.rotation = wr; }
			EngineHost.ActivateTree(root.gameObject);
			return map[original];
		}

		// Unity's serialization rule: public or [SerializeField], not static/readonly/[NonSerialized],
		// of a serializable type; fields of the stand-in's base classes (Object..MonoBehaviour) excluded.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth) {
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object)
					&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) { continue; }
					if (!IsSerializable(f.FieldType)) { continue; }
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool IsSerializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) { return true; }
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) { return false; }
			if (t.IsArray) { return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType()); }
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { return IsSerializable(t.GetGenericArguments()[0]); }
			if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) { return true; }
			if (t.Namespace == "UnityEngine") { return t.IsValueType; }
			return !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
			if (v == null) { return null; }
			if (v is Object o) { return map.TryGetValue(o, out Object m) ? m : o; }
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || v is string || (vt.IsValueType && vt.Namespace == "UnityEngine")) { return v; }
			if (v is Array a) {
				Array na = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { na.SetValue(CopyValue(a.GetValue(i), map, depth), i); }
				return na;
			}
			if (v is IList list) {
				IList nl = (IList)Activator.CreateInstance(vt);
				foreach (object x in list) { nl.Add(CopyValue(x, map, depth)); }
				return nl;
			}
			if (v is Events.UnityEventBase e) { return e.CloneRemapped(map); }
			if (depth >= 10) { return null; }
			bool hasCtor = vt.IsValueType || vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			object n = hasCtor ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }
}
