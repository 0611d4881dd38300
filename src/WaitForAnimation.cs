/*
 * Keeps a coroutine waiting while the Animator layer stays in the state it had at construction and
 * that state's normalizedTime is below 1.
 */
using UnityEngine;

public class WaitForAnimation : CustomYieldInstruction {
	private Animator m_animator;

	private int m_lastStateHash;
	private int m_layerNo;

	public WaitForAnimation(Animator animator, int layerNo) {
		Init(animator, layerNo, animator.GetCurrentAnimatorStateInfo(layerNo).fullPathHash);
	}

	public override bool keepWaiting {
		get {
			var state = m_animator.GetCurrentAnimatorStateInfo(m_layerNo);
			// Leaving the state ends the wait even before the state finishes.
			return state.fullPathHash == m_lastStateHash && state.normalizedTime < 1f;
		}
	}

	private void Init(Animator animator, int layerNo, int hash) {
		m_layerNo = layerNo;
		m_animator = animator;
		m_lastStateHash = hash;
	}
}
