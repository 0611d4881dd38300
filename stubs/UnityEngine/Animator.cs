// Stand-in for UnityEngine.Animator: no controller or clips, only the state played last. Every
// state's clip lasts ClipLength simulated seconds, so its normalized time reaches 1 then.
using System.Text;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		internal string state;
		public int fullPathHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) { return name == state || name == "Base Layer." + state; }
	}

	public class Animator : Behaviour {
		internal const float ClipLength = 1f;
		string state = "";
		double startClock;
		float startTime, speedValue = 1f;

		string trigger;

		public float speed {
			get { return speedValue; }
			set { startTime = Progress(); startClock = EngineHost.clock; speedValue = value; }
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		// Without a normalized time, playing the current state again does not restart it (Unity's rule).
		public void Play(string stateName, int layer, float normalizedTime) {
			if (float.IsNegativeInfinity(normalizedTime)) {
				if (stateName == state) { return; }
				normalizedTime = 0f;
			}
			state = stateName;
			startTime = normalizedTime;
			startClock = EngineHost.clock;
		}

		// No controller, so no transition: the trigger is only recorded.
		public void SetTrigger(string name) { trigger = name; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo { state = state, fullPathHash = Hash("Base Layer." + state), normalizedTime = Progress() };
		}

		float Progress() { return startTime + (float)(EngineHost.clock - startClock) * speedValue / ClipLength; }

		// FNV-1a, stable across runs.
		static int Hash(string s) {
			uint h = 2166136261;
			foreach (byte b in Encoding.UTF8.GetBytes(s)) { h = (h ^ b) * 16777619; }
			return (int)h;
		}
	}
}
