/*
 * Types hint text into two Text lines one character at a time through a coroutine chain.
 * EnumShowTips walks the strings, Paging clears both lines before each even index, and ShowLine
 * appends a string to line index % 2. Most public methods return early unless IsHeroin holds, and
 * SetTipsVisible then hides the panel. SetTips clears any running hint through HideText first, and
 * the enumerator fields let StopTips halt the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsManager : MonoBehaviour {

	DataManager dataManager {
		get { return DataManager.GetInstance(); }
	}
	GameData gameData {
		get { return dataManager.gameData; }
	}
	StoryData storyData {
		get { return dataManager.storyData; }
	}

	[SerializeField] GameObject tips;
	[SerializeField] Text[] textLines;
	/// <summary>
	/// Timings in seconds: a 10-character line takes 10 × 0.05 + 0.2 = 0.7 s.
	/// </summary>
	static float waitPerChar = 0.05f;
	static float waitPerLine = 0.2f;
	static float waitPerPaging = 0.5f;
	static float waitPerRefresh = 0.8f;

	IEnumerator coroutineShow;
	IEnumerator coroutinePaging;
	IEnumerator coroutineLine;
	IEnumerator coroutineSkillTips;

	private string[] tipsStrings;

	void Start() {
		coroutineShow = null;
		coroutinePaging = null;
		coroutineLine = null;
	}

	public void HideText() {
		if (storyData.IsNotHeroin()) {
			return;
		}
		StopTips ();
		EmptyText ();
		if (null == tipsStrings) {
			return;
		}
		tipsStrings = null;
	}

	private void StopTips() {
		StopTipsCoroutine (coroutineShow);
		StopTipsCoroutine (coroutinePaging);
		StopTipsCoroutine (coroutineLine);
		StopTipsCoroutine (coroutineSkillTips);
	}
	private void StopTipsCoroutine(IEnumerator coroutine) {
		if (null == coroutine) {
			return;
		}
		StopCoroutine (coroutine);
		coroutine = null;
	}

	private void EmptyText() {
		textLines [0].text = string.Empty;
		textLines [1].text = string.Empty;
	}

	/// <summary>
	/// Any running hint is cleared first, so only one typing loop runs at a time. With showOnceFlag
	/// the hint is typed once, else it loops.
	/// </summary>
	public void SetTips(string[] setStrings, bool showOnceFlag = false) {
		if (storyData.IsNotHeroin()) {
			return;
		}
		HideText ();
		tips.gameObject.SetActive (true);
		tipsStrings = setStrings;
		ShowTips (showOnceFlag);
	}
	public void SetTips(TrainingTips trainingTips, bool showOnce = false) {
		SetTips(trainingTips.GetTips(), showOnce);
	}
	public void SetTips(TrainingMode mode, bool showOnce = false) {
		SetTips (mode.GetTips (), showOnce);
	}
	public void SetTips(TrainingMenu menu, bool showOnce = false) {
		SetTips (menu.GetTips (), showOnce);
	}
	public void SetTurnTips(TurnTips turnTips, bool showOnce = false) {
		SetTips (turnTips.GetTips (), showOnce);
	}

	public void SetTipsOnce(string[] setStrings) {
		SetTips(setStrings, true);
	}

	private void ShowTips(bool showOnce = false) {
		coroutineShow = EnumShowTips (showOnce);
		StartCoroutine (coroutineShow);
	}
	private IEnumerator EnumShowTips(bool showOnce) {
		while(true) {
			for (int i = 0; i < tipsStrings.Length; i++) {
				coroutinePaging = Paging (i);
				yield return StartCoroutine (coroutinePaging);
				if (tipsStrings [i] == string.Empty) {
					continue;
				}
				coroutineLine = ShowLine (i);
				yield return StartCoroutine (coroutineLine);
			}
			yield return new WaitForSeconds (waitPerRefresh);
			if (showOnce) {
				yield break;
			}
		}
	}

	private IEnumerator Paging(int lineNum) {
		// Odd indexes keep the page so they fill the second line.
		if (lineNum % 2 != 0) {
			yield break;
		}
		if (lineNum >= 2) {
			yield return new WaitForSeconds (waitPerPaging);
		}
		EmptyText ();
	}

	private IEnumerator ShowLine(int lineNum) {
		for (int j = 0; j < tipsStrings[lineNum].Length; j++) {
			textLines [(lineNum % 2)].text += tipsStrings [lineNum] [j];
			yield return new WaitForSeconds (waitPerChar);
		}
		yield return new WaitForSeconds (waitPerLine);
	}

	public void SetTipsVisible(bool visibleFlag) {
		if (storyData.IsNotHeroin()) {
			tips.gameObject.SetActive (false);
			return;
		}
		tips.gameObject.SetActive (visibleFlag);
	}

	public void ShowSetSkillTips() {
		if (storyData.IsNotHeroin()) {
			return;
		}
		StopTips ();
		SetTips (TrainingTips.SetSkill);
	}

	public void ShowSkillTipsOnce(Skill skill) {
		if (storyData.IsNotHeroin()) {
			return;
		}
		StopTips ();
		// Kept only once started, so the StopTips inside its SetTipsOnce does not stop it.
		IEnumerator skillTips = EnumSkillTipsOnce(skill.action.GetTips());
		StartCoroutine (skillTips);
		coroutineSkillTips = skillTips;
	}

	/// <summary>
	/// Shows the skill's hint once, then after 3 s switches to the looping SetSkill hint.
	/// </summary>
	IEnumerator EnumSkillTipsOnce(string[] strings) {
		SetTipsOnce (strings);
		yield return new WaitForSeconds (3);
		ShowSetSkillTips ();
	}

	public void ShowTrainingTips() {
		if (storyData.IsNotHeroin()) {
			return;
		}
		StopTips ();
		// On other weekdays the typing is stopped and the text stays as it was.
		if (gameData.weekDay == WeekDay.Mon) {
			SetTips (TrainingTips.SelectMon);
		} 
		if (gameData.weekDay == WeekDay.Sat) {
			SetTips (TrainingTips.SelectSat);
		}
		if (gameData.weekDay == WeekDay.Sun) {
			SetTips (TrainingTips.SelectSun);
		}
	}
}
