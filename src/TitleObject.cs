/*
 * Title screen controller. The first tap on the touch catcher hides the title and shows the
 * buttons, greying Load and Continue and setting their gate flags from which slots hold data. New
 * Game and Load go through pre-exec methods that may first show the second-half attention window.
 * The exec methods then mark the second half as played before handing over to the GameManager.
 * Continue resumes slot 0, and Load resumes the slot stored in loadDataNum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleObject : MonoBehaviour {
	private static string privacyPolicyURL="https://games-blog.example/entry/2019/02/16/091455";
	[SerializeField]
	private Image title;
	[SerializeField]
	private Image newGame;
	[SerializeField]
	private Image loadData;
	[SerializeField]
	private Image gameContinue;
	[SerializeField]
	private Image buyTicket;
	[SerializeField]
	private Image credit;
	[SerializeField]
	private Image privacyPolicy;
	[SerializeField]
	private TitleDataWindow dataWindow;
	[SerializeField]
	private GameObject touchCatcher;
	[SerializeField]
	private AttensionLatterHalf attensionLatterHalfWindow;
	private SoundManager soundManager;
	private GameManager gameManager;
	/// <summary>
	/// continueFlag and loadableFlag gate ExecContinue and ShowLoadDataWindow. They are set only in
	/// ShowGameMenu, so both stay false until the menu has been shown.
	/// </summary>
	private bool  continueFlag;
	private bool firstTappedFlag;
	private bool loadableFlag;
	private bool showLoadFlag;
	private int loadDataNum;

	void Start() {
		gameManager = FindObjectOfType (typeof(GameManager)) as GameManager;
		soundManager = FindObjectOfType (typeof(SoundManager)) as SoundManager;
		firstTappedFlag = false;
		loadableFlag = false;
		continueFlag = false;
		showLoadFlag = false;		
	}

	/// <summary>
	/// Stores the slot for ExecLoadData, which may run later if the attention window is shown
	/// instead. The buttons stay hidden in the meantime.
	/// </summary>
	public void preExecLoadData(int dataNum) {
		loadDataNum = dataNum;
		soundManager.PlaySE (SeBattleList.Select);
		SetButtonsActive (false);
		if (GeneralData.GetInstance ().playedFirstHalf && !GeneralData.GetInstance ().playedLatterHalf) {
			attensionLatterHalfWindow.gameObject.SetActive (true);
			attensionLatterHalfWindow.ShowLoadButtons ();
		} else {
			ExecLoadData ();
		}
	}

	public void ExecLoadData() {
		// playedLatterHalf is set only for a player who has played the first half but not the
		// second. Everyone else passes through unchanged.
		if (GeneralData.GetInstance ().playedFirstHalf && !GeneralData.GetInstance ().playedLatterHalf) {
			GeneralData.GetInstance ().playedLatterHalf = true;
		}
		attensionLatterHalfWindow.gameObject.SetActive (false);
		soundManager.PlaySE (SeBattleList.Agree);
		dataWindow.CloseWindow ();
		StartCoroutine(gameManager.RunContinue(loadDataNum));
	}

	public void preExecNewGame() {
		soundManager.PlaySE (SeBattleList.Select);
		SetButtonsActive (false);
		if (GeneralData.GetInstance ().playedFirstHalf && !GeneralData.GetInstance ().playedLatterHalf) {
			attensionLatterHalfWindow.gameObject.SetActive (true); 
			attensionLatterHalfWindow.ShowStartButtons ();
		} else {
			ExecNewGame ();
		}
	}

	public void ExecNewGame() {
		if (GeneralData.GetInstance ().playedFirstHalf && !GeneralData.GetInstance ().playedLatterHalf) {
			GeneralData.GetInstance ().playedLatterHalf = true;
		}
		StartCoroutine (EnumNewGame ());
	}

	/// <summary>
	/// Nothing yields before yield break, so StartCoroutine runs the whole body at once.
	/// </summary>
	IEnumerator EnumNewGame() {
		attensionLatterHalfWindow.gameObject.SetActive (false);
		soundManager.PlaySE (SeBattleList.Agree);
		SetButtonsActive (false);
		gameManager.NewGame ();
		yield break;
	}

	public void CanceledFromAttension() {
		soundManager.PlaySE (SeBattleList.Select);
		SetButtonsActive (true);
		attensionLatterHalfWindow.gameObject.SetActive (false);
	}

	public void ExecContinue() {	
		if (!continueFlag) {
			return;
		}
		soundManager.PlaySE (SeBattleList.Agree);
		SetButtonsActive (false);
		StartCoroutine(gameManager.RunContinue(0));
	}

	public void ShowLoadDataWindow() {
		if (!loadableFlag) {
			return;
		}
		soundManager.PlaySE (SeBattleList.Select);
		dataWindow.gameObject.SetActive (true);
		dataWindow.Update ();
		showLoadFlag = true;
		touchCatcher.gameObject.SetActive (true);		
	}

	public bool isShowingLoadDataWindow() {
		return showLoadFlag;
	}

	public void HideLoadDataWindow() {
		dataWindow.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// The first tap reveals the menu. Once firstTappedFlag is set, taps only close an open load
	/// window.
	/// </summary>
	public void OnTapTouchCatcher() {
		if (showLoadFlag) {
			CloseDataWindow ();	
		}
		if (firstTappedFlag) {
			return;
		} else {
			ShowGameMenu ();
		}		
	}

	public void ShowGameMenu() {
		soundManager.PlaySE (SeBattleList.Select);
		title.gameObject.SetActive (false);
		SetButtonsActive (true);
		SetLoadDataColor ();
		SetContinueColor ();
		firstTappedFlag = true;	
		dataWindow.CloseWindow ();
		showLoadFlag = false;
		touchCatcher.gameObject.SetActive (false);
	}

	/// <summary>
	/// Any of slots 1 to 3 holding data makes Load usable; slot 0 belongs to Continue.
	/// </summary>
	private void SetLoadDataColor(){
		if (DataManager.isData (1) || DataManager.isData (2) || DataManager.isData (3)) {
			loadData.color = new Color (1f, 1f, 1f, 1f);
			loadableFlag = true;
		} else {
			loadData.color = new Color (1f, 1f, 1f, 0.5f);
			loadableFlag = false;
		}
	}

	private void SetContinueColor() {
		if (DataManager.isData (0)) {
			gameContinue.color = new Color (1f, 1f, 1f, 1f);
			continueFlag = true;
		} else {
			gameContinue.color = new Color (1f, 1f, 1f, 0.5f);
			continueFlag = false;
		}
	}

	private void CloseDataWindow() {
		dataWindow.CloseWindow ();
		showLoadFlag = false;
		touchCatcher.gameObject.SetActive (false);
	}

	private void SetButtonsActive(bool flag) {
		newGame.gameObject.SetActive (flag);
		gameContinue.gameObject.SetActive (flag);
		loadData.gameObject.SetActive (flag);
		privacyPolicy.gameObject.SetActive (flag);
		//初回起動時、１か月パートまだのとき以外はチケット表示
		if (!flag) {
			buyTicket.gameObject.SetActive (flag);
		}else if (!GeneralData.GetInstance ().paidForLatterHalf && GeneralData.GetInstance ().playedFirstHalf) {			
			buyTicket.gameObject.SetActive (flag);
		}
		// Credit is touched only after an all-clear, so before that this method neither shows nor
		// hides it.
		if (GeneralData.GetInstance ().allClearedOnce) {
			credit.gameObject.SetActive (flag);
		}
	}

	/// <summary>
	/// Restores the initial state: title visible, buttons hidden, touch catcher on and
	/// firstTappedFlag cleared, so the next tap shows the menu again.
	/// </summary>
	public void GotoTitle() {
		title.gameObject.SetActive (true);
		SetButtonsActive (false);
		firstTappedFlag = false;
		dataWindow.CloseWindow ();
		showLoadFlag = false;
		touchCatcher.gameObject.SetActive (true);
	}

	public void BuyTicket() {
		soundManager.PlaySE (SeBattleList.Select);
		gameManager.ExecPayForLatterHalfFromTitle ();
	}

	public void ShowCredit() {
		SetButtonsActive (false);
		// Buttons are hidden first, and the GameManager's Ending coroutine then plays the credits.
		StartCoroutine(gameManager.Ending ());
	}

	public void ShowPrivacyPolicy() {
		Application.OpenURL (privacyPolicyURL);
	}
}
