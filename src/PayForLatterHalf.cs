/*
 * Drives the screen that sells a ticket for the game's second half. ClickedBuyTicket shows the
 * platform activity indicator and a shadow overlay while the purchase runs.
 * OnPurchaseCompleteCallBack or OnPurchaseFailedCallBack then take both down and swap the
 * character and buy buttons for a confirm button or a back-to-title button. A completed purchase
 * sets GeneralData.paidForLatterHalf; confirmed then hands control to
 * GameManager.ExecPaidForLatterHalf, while GotoTitle calls GameManager.NotPaidLatterHalf.
 * SetTitleFromTitleScene must run before the purchase completes for the title-scene thank-you text
 * to appear.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class PayForLatterHalf : MonoBehaviour {
	[SerializeField]
	private GameObject children;
	[SerializeField]
	private GameObject sayuriIgai;

	[SerializeField]
	private Text text;

	[SerializeField]
	private GameObject buyButtons;

	[SerializeField]
	private GameObject gotoTitleButton;

	[SerializeField]
	private Text title;

	[SerializeField]
	private GameObject confirmButton;

	[SerializeField]
	private GameObject restoreButton;

	[SerializeField]
	private GameObject shadowScreen;
	
	/// <summary>
	/// Set only by SetTitleFromTitleScene; chooses which completion message is shown.
	/// </summary>
	private bool calledFromTitle;
	 
	//　アンドロイド向けのActivity Indicator の設定変数
	[SerializeField] private AndroidActivityIndicatorStyle _androidStyle;

	/// <summary>
	/// Applies the serialized Android indicator style before any indicator is started.
	/// </summary>
	void Awake(){
		// Activity Indicatorの設定を上書き
		Handheld.SetActivityIndicatorStyle( _androidStyle );
	}

	public void ShowIndicator(){
		StartCoroutine( StartActivityIndicator() );
	}

	/// <summary>
	/// Starts the indicator, then yields a zero-second wait, so the coroutine ends on a later
	/// frame.
	/// </summary>
	IEnumerator StartActivityIndicator(){
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
	}

	// インジケータの表示を終了します
	public void HideIndicator(){
		Handheld.StopActivityIndicator();
	}
	
	
	/// <summary>
	/// The restore button is shown only when running on the iPhone player.
	/// </summary>
	public void Start(){
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			restoreButton.gameObject.SetActive(true);
		}else{
			restoreButton.gameObject.SetActive(false);
		}
	}

	//課金確認画面
	public void ClickedBuyTicket(){
		ShowIndicator ();
		shadowScreen.gameObject.SetActive(true);
	}

	//決済完了（成立）　【コールバック】
	public void OnPurchaseCompleteCallBack( Product product ){

		HideIndicator ();
		shadowScreen.gameObject.SetActive (false);

		//決裁完了
		GeneralData.GetInstance().paidForLatterHalf = true;

		// Hides sayuriIgai and the buy buttons so that only the message and the confirm button
		// remain.
		sayuriIgai.gameObject.SetActive(false);
		buyButtons.gameObject.SetActive(false);

		if(calledFromTitle){
			text.text = "ありがとうございます！\nゲーム後半を遊ぶには、\n「つづきから」を選択してください！"; 
		}else{
			text.text = "ありがとうございます！\nひきつづきお楽しみください！"; 
		}

		confirmButton.gameObject.SetActive(true);
	}

	public void confirmed(){
		// Looks GameManager up by type on each call, so one must exist in the scene.
		GameManager gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		gameManager.ExecPaidForLatterHalf();
	}

	//決済失敗　【コールバック】
	public void OnPurchaseFailedCallBack( Product product, PurchaseFailureReason reason ){
		string extraMessage = "\nチケットはタイトル画面で購入できます！";
		// Each listed reason gets its own message with extraMessage appended; any other value
		// leaves the text unchanged.
		switch (reason) {
		case PurchaseFailureReason.DuplicateTransaction:
			text.text = "トランザクションが重複しています！"+extraMessage;
			break;
		case PurchaseFailureReason.ExistingPurchasePending:
			text.text = "すでに課金の承認待ちです！"+extraMessage;
			break;
		case PurchaseFailureReason.PaymentDeclined:
			text.text = "購入処理に問題が発生しました！"+extraMessage;
			break;
		case PurchaseFailureReason.ProductUnavailable:
			text.text = "登録されていないアイテムです！"+extraMessage;
			break;
		case PurchaseFailureReason.PurchasingUnavailable:
			text.text = "端末の設定で購入が許可されていません！"+extraMessage;
			break;
		case PurchaseFailureReason.SignatureInvalid:
			text.text = "購入情報の検証に失敗しました！"+extraMessage;
			break;
		case PurchaseFailureReason.UserCancelled:
			text.text = "購入情報がキャンセルされました！"+extraMessage;
			break;
		case PurchaseFailureReason.Unknown:
			text.text = "購入に失敗しました……！"+extraMessage;
			break;
		default:
			break;
		}



		HideIndicator ();
		shadowScreen.gameObject.SetActive(false);

		sayuriIgai.gameObject.SetActive(false);
		buyButtons.gameObject.SetActive(false);

		gotoTitleButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Decline path: hides the indicator, leaves shadowScreen as it is, and shows the back-to-title
	/// button with a message.
	/// </summary>
	public void NotBuy(){
		HideIndicator ();

		sayuriIgai.gameObject.SetActive(false);
		buyButtons.gameObject.SetActive(false);

		gotoTitleButton.gameObject.SetActive(true);

		text.text = "タイトル画面に戻ります！\nチケットはタイトル画面で購入できます！";
	}

	public void GotoTitle(){
		gotoTitleButton.gameObject.SetActive(false);
		GameManager gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		gameManager.NotPaidLatterHalf();
	}

	public void SetTitleFromTitleScene(){
		title.text = "後半戦チケット\n購入";
		calledFromTitle = true;
	}

	/// <summary>
	/// Initializes Unity Purchasing with three consumable product ids and a listener whose only
	/// work is returning Complete from ProcessPurchase. Any purchase it is handed, pending ones
	/// included, is therefore finished without being granted.
	/// </summary>
	public void Debug_ConsumeAllProducts(){
		ConfigurationBuilder builder =  ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );
		builder.AddProduct( "ticket_for_play_latterhalf_120_android", ProductType.Consumable);
		builder.AddProduct( "ticket_for_play_latterhalf_240_android", ProductType.Consumable);
		builder.AddProduct( "ticket_for_play_latterhalf_600_android", ProductType.Consumable);
		UnityPurchasing.Initialize( new DebugStoreListener(), builder );
	}

	private class DebugStoreListener : IStoreListener {
		public void OnInitialized( IStoreController controller, IExtensionProvider extensions ){}
		public void OnInitializeFailed( InitializationFailureReason error ){}
		public void OnPurchaseFailed( Product i, PurchaseFailureReason p ){}
		public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs e ){
			return PurchaseProcessingResult.Complete;
		}
	}
}
