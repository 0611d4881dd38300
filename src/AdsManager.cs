/*
 * Initializes Unity Ads for the running mobile platform and lets callers run ShowAds as a
 * coroutine that shows one ad and waits until the result callback reports it closed. After the
 * coroutine resumes, shownAds tells the caller whether the ad played to completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
	public bool shownAds = false; //広告表示の確認用
	private bool closedAds = false;
	/// <summary>
	/// Runs before any Start, so initialization begins before callers can ask isAdsReady; on
	/// platforms other than iPhone and Android no Initialize call is made.
	/// </summary>
	private void Awake()
	{
        //iOSの場合
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Advertisement.Initialize("YOUR_IOS_GAME_ID");
		}
        //Androidの場合
        else if (Application.platform == RuntimePlatform.Android) {
			Advertisement.Initialize("YOUR_ANDROID_GAME_ID");
		}
	}
	public bool isAdsReady()
	{
		return Advertisement.IsReady();
	}
    //広告表示設定
    public IEnumerator ShowAds() {
        // Both flags are reset first so a result left over from an earlier show cannot end this
        // wait or grant a reward.
        shownAds = false;
        closedAds = false;
        var options = new ShowOptions {
            resultCallback = HandleShowResult
        };
        Advertisement.Show(options);
        // Suspends the caller's coroutine until HandleShowResult sets closedAds; if that callback
        // never fires, the wait never ends.
        yield return new WaitUntil (() => true == closedAds);
    }
    //広告表示後の動作
    void HandleShowResult(ShowResult result) {
        // Any result ends the wait; only a Finished one sets shownAds, which the callers' rewards need.
        if (result == ShowResult.Finished) {
            shownAds = true;
        }
        closedAds = true;
    }
}
