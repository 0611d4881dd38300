// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
// Instantiate copies an event's listeners; one bound to a component or object inside the copied
// hierarchy (a method group such as item.SelectItem) is rebound to that object's copy, as the
// scene's persistent listeners are.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase {
		internal List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() { listeners.Clear(); }

		protected void Add(Delegate d) { listeners.Add(d); }

		// Over a snapshot, so a listener may add or remove listeners.
		protected Delegate[] Snapshot() { return listeners.ToArray(); }

		internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map) {
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Delegate d in listeners) {
				copy.listeners.Add(d.Target is Object o && map.TryGetValue(o, out Object m)
					? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d);
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { Add(call); }
		public void Invoke() { foreach (Delegate d in Snapshot()) { ((UnityAction)d)(); } }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) { ((UnityAction<T0>)d)(arg0); } }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase {
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Snapshot()) { ((UnityAction<T0, T1>)d)(arg0, arg1); } }
	}
}
