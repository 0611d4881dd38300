/*
 * Runs the player's action choice in battle over a row of ActionButtons. Buttons 0 and 1 are
 * attack and defence, and buttons 2–5 mirror the first four PC skills. Clicking a button once
 * selects it and shows its tips. Clicking the same action again runs a 0.6‑second agree animation,
 * then records the action and level and raises `actionAgreed`. `Reset` must run before each new
 * choice to clear the previous selection and agreement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionUIManager : MonoBehaviour {
	[SerializeField] private ActionButton[] actionButtons;
	/// <summary>
	/// Set to true only by `AgreeAction` after the agree animation; cleared by `Reset`.
	/// </summary>
	public bool actionAgreed;

	private ActionList agreedAction;
	private int agreedActionLevel;
	private ActionList selectedAction;
	private TipsManager tipsManager;

	void Start () {
		
		tipsManager = FindObjectOfType(typeof(TipsManager)) as TipsManager;
	}
	/// <summary>
	/// Clears the selection first, so `SetButtonsReady` then animates every visible, selectable
	/// button.
	/// </summary>
	public void Reset(CharacterParams pcParams) {
		this.selectedAction =  ActionList.None;
		this.agreedAction = ActionList.None;
		this.actionAgreed = false;
		SetButtonsActivate(pcParams, true);
		SetButtonsReady(ActionList.None);
	}
	public void InitActionButtons(CharacterParams pcParams) {
		actionButtons[0].action = ActionList.Attack;
		actionButtons[0].level = 0;
		actionButtons[1].action = ActionList.Diffence;
		actionButtons[1].level = 0;
		// Button i shows `pcParams.skills[i - 2]`, so at least four skills are expected.
		for (int i = 2; i < 6; i++) {
			Skill skill = pcParams.skills[i - 2];
			actionButtons[i].SetSkill(skill);
		}
	}
	public void SetButtonsActivate(CharacterParams pcParams, bool active) {
		actionButtons[0].gameObject.SetActive(active);
		actionButtons[0].SetSelectable(active);
		actionButtons[1].gameObject.SetActive(active);
		actionButtons[1].SetSelectable(active);
		for (int i = 2; i < 6; i++) {
			SetSkillButtonActivate(i, pcParams, active);
		}
	}
	/// <summary>
	/// A skill button is hidden when its action is `None`. When the skill costs more SP than the
	/// character has (for example a cost of 12 with 10 SP), the button still follows `active` but
	/// is reset to Default and dimmed as unselectable.
	/// </summary>
	void SetSkillButtonActivate(int index, CharacterParams pcParams, bool active) {
		ActionButton actionButton = actionButtons[index];
		if (actionButton == null) {
			return;
		}
		if (actionButton.action == ActionList.None) {
			actionButton.gameObject.SetActive(false);
			return;
		}
		int sp = pcParams.skills[index - 2].GetSp();
		if (sp > pcParams.sp) {
			actionButtons[index].gameObject.SetActive(active);
			actionButtons[index].Default();
			actionButtons[index].SetSelectable(false);
		} else {
			actionButtons[index].gameObject.SetActive(active);
			actionButtons[index].SetSelectable(true);
		}
	}
	/// <summary>
	/// Plays Ready on each button that exists, is shown, is selectable and is not the current
	/// selection.
	/// </summary>
	public void SetButtonsReady(ActionList action) {
		for (int i = 0; i < actionButtons.Length; i++) {
			if (null == actionButtons[i])  continue;
			if (!actionButtons[i].gameObject.activeSelf) continue;
			if (selectedAction == actionButtons[i].action) continue;
			if (!actionButtons[i].selectableFlag) continue;
			actionButtons[i].Ready();
		}
	}
	/// <summary>
	/// A second click on the already selected action confirms it. A click on any other action only
	/// moves the selection.
	/// </summary>
	public void SelectAction(ActionList action, int level) {
		if (selectedAction == action) {
			StartCoroutine(EnumAgreed(action, level));
		} else {
			ActionSelected(action, level);
		}
	}

	void ActionSelected(ActionList action, int level) {
		selectedAction = action;
		tipsManager.HideText();
		tipsManager.SetTips(action.GetTips(), false);
		// Buttons must match both the action and the level, so two skills with the same action but
		// different levels are told apart.
		for (int i = 0; i < actionButtons.Length; i++) {
			if (actionButtons[i] == null) continue;
			if (actionButtons[i].action != selectedAction) continue;
			if (actionButtons[i].level != level) continue;
			actionButtons[i].Selected();
		}
		SetButtonsReady(action);
		
	}
	/// <summary>
	/// Every shown button is locked as unselectable. Only the button matching both action and level
	/// plays Agree; the others return to Default. The agreed result is stored only after the
	/// 0.6‑second wait, so `actionAgreed` stays false during the animation.
	/// </summary>
	IEnumerator EnumAgreed(ActionList action, int level) {

		ActionButton agreedButton = null;
		for (int i = 0; i < actionButtons.Length; i++) {
			if (!actionButtons[i].gameObject.activeInHierarchy) continue;
			if (actionButtons[i].action != action) actionButtons[i].Default();
			else if (actionButtons[i].action == action && actionButtons[i].level != level) {
				actionButtons[i].Default();
			} else {
				agreedButton = actionButtons[i];
				actionButtons[i].Agree();
			}
			actionButtons[i].SetSelectable(false);
		}
		yield return new WaitForSeconds(0.6f);
		agreedButton.Default();
		AgreeAction(action, level);
	}
	void AgreeAction(ActionList action, int level) {
		agreedAction = action;
		agreedActionLevel = level;
		actionAgreed = true;
	}
	public ActionList GetAgreedAction() {
		return agreedAction;
	}
	public int GetAgreedActionLevel() {
		return agreedActionLevel;
	}
}
