using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers one choice: watch an ad for more days or exit; selected becomes true either way.
/// </summary>
public class RecoverDateWindow : MonoBehaviour {
	
	private AdsManager adsManager;
	private SoundManager soundManager;
	//一回だけ選択を許可する
	public bool selected;
	public bool shownAds;

	void Start () {
		selected = false;
		shownAds = false;
		adsManager = FindObjectOfType (typeof(AdsManager)) as AdsManager;
		soundManager = SoundManager.instance;
	}

	public void ShowAds () {
		soundManager.PlaySE (SeBattleList.Agree); 
		StartCoroutine (RunShowAds());
	}

	/// <summary>
	/// Rewards are added only after the ad coroutine returns; 30 days and 100 exp per watched ad.
	/// A skipped or failed one gives nothing and leaves the window open.
	/// </summary>
	IEnumerator RunShowAds() {
		yield return adsManager.ShowAds();
		if (!adsManager.shownAds) yield break;
		DataManager dataManager = DataManager.GetInstance ();
		dataManager.gameData.days += 30;
		dataManager.paramData.exp += 100;
		selected = true;

	}

	public void Exit () {
		soundManager.PlaySE (SeBattleList.Agree);
		selected = true;
	}
}
