using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The story, ending, latter-half ticket and supporters prefabs.
/// </summary>
public static partial class Scene {
	/// <summary>storyObject: StoryManager with its ten character slots, bubbles, large text and log.</summary>
	public static GameObject Story() {
		GameObject root = Kit.Obj("storyObject");
		StoryManager story = root.AddComponent<StoryManager>();
		Kit.Set(story, "backGroundImage", Kit.Child<Image>(root, "backGroundImage"));
		// One slot per StoryPosition (LUp .. RDown), each with the Animator that moves it.
		CharacterBase[] bases = new CharacterBase[StoryManager.allPisitionsNum];
		for (int i = 0; i < bases.Length; i++) {
			bases[i] = Kit.Child<CharacterBase>(root, ((StoryPosition)i).ToString());
			bases[i].gameObject.AddComponent<Animator>();
		}
		Kit.Set(story, "characterBases", bases);
		SerifCloud[] clouds = Kit.Many<SerifCloud>(root, "serifClouds", 2);
		foreach (SerifCloud cloud in clouds) {
			cloud.gameObject.SetActive(false);
		}
		Kit.Set(story, "serifClouds", clouds);
		SerifLL[] lls = new SerifLL[3];
		for (int i = 0; i < lls.Length; i++) {
			lls[i] = Kit.Child<SerifLL>(root, "serifLLs" + i, false);
			Kit.Set(lls[i], "lines", Kit.Many<Text>(lls[i].gameObject, "lines", 2));
			Kit.Fill(lls[i]);
			((Image)Kit.Get(lls[i], "charaImage")).gameObject.AddComponent<Animator>();
		}
		Kit.Set(story, "serifLLs", lls);

		// The log: a scroll view whose content gets one StoryLog copy per spoken line.
		ScrollRect scroll = Kit.Child<ScrollRect>(root, "scrollRect");
		scroll.gameObject.AddComponent<StoryLogs>();
		ContentSizeFitter content = Kit.Child<ContentSizeFitter>(scroll.gameObject, "storyLogContent");
		Kit.Set(story, "scrollRect", scroll);
		Kit.Set(story, "scrollContentSizeFitter", content);
		Kit.Set(story, "storyLogContent", content.gameObject);
		GameObject log = Kit.Obj("StoryLog");
		Kit.Fill(log.AddComponent<StoryLog>());
		EngineHost.MakePrefab(log);
		Kit.Set(story, "storyLog", log.GetComponent<StoryLog>());

		GameObject select = Kit.Obj("StorySelectButton.OnTap", root, false);
		StorySelectButton selectButton = select.AddComponent<StorySelectButton>();
		Kit.Fill(selectButton);
		select.AddComponent<Image>();
		select.AddComponent<Button>();
		Kit.Bind(select, selectButton, "OnTap");

		Kit.Button(root, story, "SetSkip");
		Kit.Button(root, story, "ExitSkip");
		Kit.Button(root, story, "SetPass");
		Kit.Button(root, story, "ExitPass");
		Kit.Set(story, "exitButton", Kit.Button(root, story, "ExitStory"));
		Kit.Button(root, story, "Config");
		// Fades over everything: the shadow and the flash.
		Kit.Fill(story);
		EngineHost.MakePrefab(root);
		return root;
	}

	/// <summary>endingObject: the credits with four character slots (EndingBasePosition).</summary>
	public static GameObject Ending() {
		GameObject root = Kit.Obj("endingObject");
		Ending ending = root.AddComponent<Ending>();
		Kit.Set(ending, "background", Kit.Child<Image>(root, "background"));
		EndingCharacterBase[] bases = new EndingCharacterBase[Enum.GetValues(typeof(EndingBasePosition)).Length];
		for (int i = 0; i < bases.Length; i++) {
			bases[i] = Kit.Child<EndingCharacterBase>(root, ((EndingBasePosition)i).ToString());
			bases[i].gameObject.AddComponent<Animator>();
		}
		Kit.Set(ending, "characterBases", bases);
		Kit.Fill(ending);
		EngineHost.MakePrefab(root);
		return root;
	}

	/// <summary>
	/// payForLatterHalfObject: the ticket screen. Its three buy buttons are the store's purchase
	/// buttons (IAPButton), whose results the scene sends to the callbacks.
	/// </summary>
	public static GameObject Pay() {
		GameObject root = Kit.Obj("payForLatterHalfObject");
		PayForLatterHalf pay = root.AddComponent<PayForLatterHalf>();
		GameObject children = Kit.Obj("children", root);
		Kit.Set(pay, "children", children);
		Kit.Set(pay, "sayuriIgai", Kit.Obj("sayuriIgai", children));
		Text title = Kit.Child<Text>(children, "title");
		title.text = "後半戦チケット";
		Kit.Set(pay, "title", title);
		Text text = Kit.Child<Text>(children, "text");
		text.text = "ここから先は後半戦です！\n後半戦チケットを購入して、続きをお楽しみください！";
		Kit.Set(pay, "text", text);
		GameObject buyButtons = Kit.Obj("buyButtons", children);
		Kit.Set(pay, "buyButtons", buyButtons);
		foreach (int price in new int[] { 120, 240, 600 }) {
			Button buy = Kit.Button(buyButtons, pay, "ClickedBuyTicket");
			Kit.Child<Text>(buy.gameObject, "price").text = price + "円";
			IAPButton iap = buy.gameObject.AddComponent<IAPButton>();
			iap.productId = "ticket_for_play_latterhalf_" + price + "_android";
			// As the store's button does: a click starts the purchase, whose result goes to the
			// callbacks the scene file names (listeners Instantiate points at the copy).
			buy.onClick.AddListener(iap.PurchaseProduct);
			iap.onPurchaseComplete.AddListener(pay.OnPurchaseCompleteCallBack);
			iap.onPurchaseFailed.AddListener(pay.OnPurchaseFailedCallBack);
		}
		Kit.Button(buyButtons, pay, "NotBuy");
		Kit.Set(pay, "gotoTitleButton", Kit.Button(children, pay, "GotoTitle", null, false).gameObject);
		Kit.Set(pay, "confirmButton", Kit.Button(children, pay, "confirmed", null, false).gameObject);
		// The store's restore button (iOS only: Start hides it elsewhere).
		Kit.Set(pay, "restoreButton", Kit.Child<Image>(children, "restoreButton").gameObject);
		Kit.Set(pay, "shadowScreen", Kit.Child<Image>(children, "shadowScreen", false).gameObject);
		EngineHost.MakePrefab(root);
		return root;
	}

	/// <summary>The supporters shown after the credits, each fading in by its Animator.</summary>
	public static Supporters Supporters() {
		GameObject root = Kit.Obj("supporters");
		Supporters supporters = root.AddComponent<Supporters>();
		foreach (string name in new string[] { "primalService", "mcTuyotyan", "furyoShoko" }) {
			Image image = Kit.Child<Image>(root, name, false);
			image.sprite = Kit.Sprite(name);
			image.gameObject.AddComponent<Animator>();
			Kit.Set(supporters, name, image.gameObject);
		}
		EngineHost.MakePrefab(root);
		return supporters;
	}
}
