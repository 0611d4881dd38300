/*
 * Game-over dialog shown when the day count runs out. Callers poll selected and then read shownAds
 * to choose between returning to the title and continuing with added days.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingGameover : MonoBehaviour
{
    [SerializeField]
    private Button retryButton;

    [SerializeField]
    private Text retryButtonText;

    public bool selected;
    public bool shownAds;

    private AdsManager adsManager;
    private SoundManager soundManager;


    // Use this for initialization
    void Start()
    {
        selected = false;
        shownAds = false;
        adsManager = GameObject.FindObjectOfType(typeof(AdsManager)) as AdsManager;

        // With no ad ready, the retry button is disabled and its label explains that days cannot
        // be added until an ad is available.
        if ( !adsManager.isAdsReady())
        { 
            retryButton.interactable = false;
            retryButtonText.text = "広告がないので日数追加できません\n広告が補充されるまでお待ち下さい";

        }
        soundManager = SoundManager.instance;

    }

    public void ShowAds()
    {
        soundManager.PlaySE(SeBattleList.Agree);
        StartCoroutine(RunShowAds());
    }

    IEnumerator RunShowAds()
    {
        yield return adsManager.ShowAds();
        // A skipped or failed ad gives no days and leaves the dialog open.
        if (!adsManager.shownAds) yield break;
        // A completed ad adds 30 days. shownAds is set before selected, so the waiting caller sees
        // the result as soon as its WaitUntil releases.
        DataManager.GetInstance().gameData.days += 30;
        shownAds = true;
        selected = true;
        yield break;
    }

    public void GotoTitle()
    {
        soundManager.PlaySE(SeBattleList.Agree);
        GameManager gameManager = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;
        // Saves with argument 0 and leaves shownAds false, which callers treat as the
        // return-to-title choice.
        DataManager.GetInstance().SaveData(0);

        selected = true;

    }
}
