/*
 * Reveals a battle's results one entry at a time, shows the total experience, and adds a
 * perfect-win banner when it applies. The window then waits for a tap to close. `ShowResult` is a
 * coroutine that a caller yields on. It finishes only after `Tapped` is called once everything has
 * been shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BattleResultWindow : MonoBehaviour {
	[SerializeField] private BattleResultItem[] items;
	[SerializeField] private Text expText;
	[SerializeField] private GameObject perfectWin;

	private bool tapFlag;
	private bool allShownFlag;
	public IEnumerator ShowResult(List<BattleResult> battleResults, int enemyNum) {
		while (true) {
			allShownFlag = false;
			tapFlag = false;

			int allExp = 0;
			yield return new WaitForSeconds(0.5f);
			// The loop shows each result and adds its exp, so results of 10, 20 and 30 display a
			// total of 60.
			for (int i = 0; i < battleResults.Count; i++) {
				allExp += battleResults[i].exp;
				items[i].gameObject.SetActive(true);
				yield return StartCoroutine(items[i].SetResult(battleResults[i]));
				yield return new WaitForSeconds(0.3f);
			}
			expText.gameObject.SetActive(true);
			expText.text = allExp.ToString();
			SoundManager.instance.PlaySE(SeBattleList.Select);
			yield return new WaitForSeconds(0.5f);
			// A perfect win needs one result per enemy, with the last one a Win.
			if (battleResults.Count == enemyNum && battleResults[battleResults.Count - 1].result == WinLose.Win) {
				yield return new WaitForSeconds(0.5f); 
				perfectWin.gameObject.SetActive(true);
				perfectWin.GetComponent<Animator>().Play("Show", -1, 0f);
				SoundManager.instance.PlaySE(SeBattleList.Select);
				yield return new WaitForSeconds(0.5f);
			}
			allShownFlag = true;

			// The `while` loop ends after one pass; this wait is what keeps the coroutine running
			// until a tap.
			yield return new WaitUntil(() => tapFlag);
			break;
		}
		
	}
	/// <summary>
	/// Taps are ignored until `allShownFlag` is set. Only the first three result items are hidden.
	/// </summary>
	public void Tapped() {
		if (allShownFlag) {
			for (int i = 0; i < 3; i++) {
				items[i].gameObject.SetActive(false);
			}
			expText.gameObject.SetActive(false);
			perfectWin.gameObject.SetActive(false);
			tapFlag = true;
		}
	}
}
