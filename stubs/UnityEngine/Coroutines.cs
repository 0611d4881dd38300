// Stand-in for Unity's coroutines: MonoBehaviour.StartCoroutine/StopCoroutine, Coroutine and the
// yield instructions (null, WaitForSeconds on the simulated clock, WaitUntil, WaitWhile,
// CustomYieldInstruction, a Coroutine, a nested IEnumerator).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public partial class MonoBehaviour {
		// Runs at once up to the first yield. Refused (logged, null) on an inactive object, as in Unity.
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) { throw new NullReferenceException("routine is null"); }
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Coroutine.all.Add(c);
			c.Run();
			return c;
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in Coroutine.all.ToArray()) {
				if (ReferenceEquals(c.owner, this) && c.routine == routine) { c.Stop(); }
			}
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null && ReferenceEquals(routine.owner, this)) { routine.Stop(); }
		}

		public void StopAllCoroutines() { Coroutine.StopAll(this); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Run as a nested enumerator: checked at once, then once a frame until keepWaiting is false.
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction {
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction {
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction {
		internal static readonly List<Coroutine> all = new List<Coroutine>();
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int yieldFrame;
		double resumeAt;
		Coroutine waitFor;
		List<Coroutine> waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		// A yield waits at least until the next frame; WaitForSeconds also until the clock reaches it.
		bool Ready { get { return waitFor == null && EngineHost.frame > yieldFrame && EngineHost.clock >= resumeAt - 1e-6; } }

		internal void Run() {
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					Finish();
					return;
				}
				if (done) { return; }
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) { Finish(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is Coroutine c) {
					if (c.done) { continue; }
					waitFor = c;
					(c.waiters ?? (c.waiters = new List<Coroutine>())).Add(this);
					return;
				}
				yieldFrame = EngineHost.frame;
				resumeAt = y is WaitForSeconds w ? EngineHost.clock + w.seconds : 0.0;
				return;
			}
		}

		// A coroutine that ends (or fails) resumes the ones waiting on it at once; a stopped one does not.
		void Finish() {
			done = true;
			List<Coroutine> ws = waiters;
			waiters = null;
			if (ws == null) { return; }
			foreach (Coroutine w in ws) {
				if (!w.done && w.waitFor == this) { w.waitFor = null; w.Run(); }
			}
		}

		internal void Stop() {
			done = true;
			waiters = null;
		}

		internal static void StopAll(MonoBehaviour owner) {
			foreach (Coroutine c in all) {
				if (ReferenceEquals(c.owner, owner)) { c.Stop(); }
			}
		}

		internal static void ResumeAll() {
			all.RemoveAll(c => c.done);
			foreach (Coroutine c in all.ToArray()) {
				if (!c.done && c.Ready) { c.Run(); }
			}
		}
	}
}
