using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene: GameManager and the managers every screen finds, the title with its menu, load
/// window and latter-half notice, the two canvases; and the prefabs only this scene uses (the
/// settings window, the effects loaded by path, the character images).
/// </summary>
public static partial class Scene {
	public static void BuildMain() {
		GameObject gm = Kit.Obj("GameManager");
		GameManager manager = gm.AddComponent<GameManager>();
		Kit.Obj("SoundManager").AddComponent<SoundManager>();
		Kit.Obj("EffectController").AddComponent<EffectController>();
		Kit.Obj("FlagManager").AddComponent<FlagManager>();
		Kit.Obj("AdsManager").AddComponent<AdsManager>();
		Kit.Set(Kit.Obj("ConfigManager").AddComponent<ConfigManager>(), "configWindow", MConfigWindow());
		MainSprites();
		MainEffects();

		GameObject canvas = Kit.Obj("MainCanvas");
		Canvas mainCanvas = canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScaler>();
		GameObject sceneObjects = Kit.Obj("sceneObjects", canvas);
		StatusWindowManager statusWindows = Kit.Child<StatusWindowManager>(canvas, "StatusWindowManager");
		Kit.Set(statusWindows, "statusWindows", new StatusWindow[] {
			MStatusWindow(statusWindows.gameObject, "pcWindow"), MStatusWindow(statusWindows.gameObject, "enemyWindow") });
		TipsManager tips = Kit.Child<TipsManager>(canvas, "TipsManager");
		GameObject tipsBox = Kit.Obj("tips", tips.gameObject, false);
		Kit.Set(tips, "tips", tipsBox);
		Kit.Set(tips, "textLines", Kit.Many<Text>(tipsBox, "textLines", 2));
		TitleObject title = Title(canvas);
		Shutter shutter = Kit.Child<Shutter>(canvas, "Shutter");
		Kit.Fill(shutter);
		foreach (string side in new[] { "Right", "Left" }) {
			((Image)Kit.Get(shutter, side)).gameObject.AddComponent<Animator>();
		}
		GameObject general = Kit.Obj("GeneralCanvas");
		general.AddComponent<Canvas>();

		Kit.Set(manager, "titleObject", title);
		Kit.Set(manager, "tipsManager", tips);
		Kit.Set(manager, "sceneObjects", sceneObjects);
		Kit.Set(manager, "generalCanvas", general);
		Kit.Set(manager, "mainCanvas", mainCanvas);
		Kit.Set(manager, "battleObject", Battle());
		Kit.Set(manager, "trainingObject", Training());
		Kit.Set(manager, "storyObject", Story());
		Kit.Set(manager, "endingObject", Ending());
		Kit.Set(manager, "payForLatterHalfObject", Pay());
		manager.supporters = Supporters();
	}

	/// <summary>The title: its image, the menu (hidden until the first tap), load window, notice, catcher.</summary>
	static TitleObject Title(GameObject parent) {
		TitleObject title = Kit.Child<TitleObject>(parent, "TitleObject");
		string[] menu = { "newGame", "preExecNewGame", "gameContinue", "ExecContinue", "loadData", "ShowLoadDataWindow",
			"privacyPolicy", "ShowPrivacyPolicy", "buyTicket", "BuyTicket", "credit", "ShowCredit" };
		Image titleImage = Kit.Child<Image>(title.gameObject, "title");
		titleImage.sprite = Kit.Sprite("title");
		Kit.Set(title, "title", titleImage);
		for (int i = 0; i < menu.Length; i += 2) {
			Image image = Kit.Child<Image>(title.gameObject, menu[i], false);
			image.sprite = Kit.Sprite(menu[i]);
			Kit.Button(image.gameObject, title, menu[i + 1]);
			Kit.Set(title, menu[i], image);
		}

		TitleDataWindow window = Kit.Child<TitleDataWindow>(title.gameObject, "dataWindow", false);
		DataWindow[] slots = new DataWindow[3];
		for (int i = 0; i < slots.Length; i++) {
			slots[i] = MDataWindow(window.gameObject, "dataWindows" + i);
			slots[i].gameObject.AddComponent<Image>();
			LoadDataButton load = slots[i].gameObject.AddComponent<LoadDataButton>();
			Kit.Set(load, "dataNum", i + 1);
			Kit.Button(slots[i].gameObject, load, "OnTap");
		}
		Kit.Set(window, "dataWindows", slots);
		Kit.Set(title, "dataWindow", window);

		// Full screen over the title: the first tap (and, with the load window open, a tap beside it) hits it.
		GameObject catcher = Kit.Obj("touchCatcher", title.gameObject);
		Kit.Button(catcher, title, "OnTapTouchCatcher").gameObject.AddComponent<ScreenTap>();
		Kit.Set(title, "touchCatcher", catcher);

		AttensionLatterHalf notice = Kit.Child<AttensionLatterHalf>(title.gameObject, "attensionLatterHalfWindow", false);
		notice.gameObject.AddComponent<Image>().sprite = Kit.Sprite("attensionLatterHalf");
		string[] groups = { "loadButtons", "ExecLoadData", "startButtons", "ExecNewGame" };
		for (int i = 0; i < groups.Length; i += 2) {
			GameObject group = Kit.Obj(groups[i], notice.gameObject, false);
			Kit.Button(group, title, groups[i + 1]);
			Kit.Button(group, title, "CanceledFromAttension");
			Kit.Set(notice, groups[i], group);
		}
		Kit.Set(title, "attensionLatterHalfWindow", notice);
		return title;
	}

	static DataWindow MDataWindow(GameObject parent, string name) {
		DataWindow window = Kit.Child<DataWindow>(parent, name);
		WeekIndicator week = Kit.Child<Image>(window.gameObject, "weekIndicator").gameObject.AddComponent<WeekIndicator>();
		Kit.Set(week, "sprites", EnumSprites(typeof(WeekDay), 7));
		Kit.Set(window, "weekIndicator", week);
		Kit.Fill(window);
		window.SetActive(false);
		return window;
	}

	/// <summary>A status window (hidden until a screen sets it): HP, SP and EXP gauges, the sub parameters by SubParam.</summary>
	static StatusWindow MStatusWindow(GameObject parent, string name) {
		StatusWindow window = Kit.Child<StatusWindow>(parent, name, false);
		Kit.Set(window, "backGroundSprites", EnumSprites(typeof(StatusWindowType), 2));
		GameObject box = Kit.Obj("paramTexts", window.gameObject);
		Text[] texts = new Text[StaticValues.subParamNum];
		// MaxHp and MaxSp have no text (the code skips empty slots).
		for (int i = (int)SubParam.Hp; i < texts.Length; i++) {
			texts[i] = Kit.Child<Text>(box, ((SubParam)i).ToString());
		}
		Kit.Set(window, "paramTexts", texts);
		foreach (string gauge in new[] { "hp", "sp", "exp" }) {
			GameObject go = Kit.Obj(gauge + "Guage", window.gameObject);
			GuageMask mask = Kit.Child<Image>(go, gauge + "Mask").gameObject.AddComponent<GuageMask>();
			mask.guage = Kit.Child<Image>(mask.gameObject, "guage");
			mask.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 20f);
			Kit.Set(window, gauge + "Guage", go);
			Kit.Set(window, gauge + "Mask", mask);
			if (gauge == "exp") {
				Kit.Set(window, "expText", Kit.Child<Text>(go, "expText"));
			}
		}
		Kit.Fill(window);
		return window;
	}

	/// <summary>CharacterSprites, BackGroundSprites and AnimationCharacters, every slot named after its enum value.</summary>
	static void MainSprites() {
		CharacterSprites characters = Kit.Obj("CharacterSprites").AddComponent<CharacterSprites>();
		characters.normalSprites = EnumSprites(typeof(AllCharacterList), characters.normalSprites.Length);
		characters.downSprites = EnumSprites(typeof(AllCharacterList), characters.normalSprites.Length);
		BackGroundSprites backgrounds = Kit.Obj("BackGroundSprites").AddComponent<BackGroundSprites>();
		backgrounds.backgroudSprites = EnumSprites(typeof(BackGroundSprites.BackGrounds), (int)BackGroundSprites.BackGrounds.None);
		// One character image prefab per character, each with the Animator its poses play on.
		AnimationCharacters animation = Kit.Obj("AnimationCharacters").AddComponent<AnimationCharacters>();
		Sprite[] looks = EnumSprites(typeof(AllCharacterList), animation.characters.Length);
		for (int i = 0; i < looks.Length && looks[i] != null; i++) {
			Image image = Kit.Obj(looks[i].name).AddComponent<Image>();
			image.sprite = looks[i];
			image.gameObject.AddComponent<Animator>();
			EngineHost.MakePrefab(image.gameObject);
			animation.characters[i] = image;
		}
	}

	/// <summary>n sprites named after the first name the enum declares for 0 .. n-1.</summary>
	static Sprite[] EnumSprites(Type type, int n) {
		Sprite[] sprites = new Sprite[n];
		foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Static)) {
			int i = Convert.ToInt32(f.GetValue(null));
			if (i < n && sprites[i] == null) {
				sprites[i] = Kit.Sprite(f.Name);
			}
		}
		return sprites;
	}

	/// <summary>"Prefabs/Effects/NAME" for every path BattleEffectExt and StoryEffectExt give, each an EffekseerEmitter.</summary>
	static void MainEffects() {
		HashSet<string> paths = new HashSet<string>();
		foreach (string ext in new[] { "BattleEffectExt", "StoryEffectExt" }) {
			MethodInfo getPath = typeof(EffectController).Assembly.GetType(ext).GetMethod("GetPath");
			foreach (object value in Enum.GetValues(getPath.GetParameters()[0].ParameterType)) {
				paths.Add((string)getPath.Invoke(null, new[] { value }));
			}
		}
		foreach (string path in paths) {
			GameObject effect = Kit.Obj(path.Substring(path.LastIndexOf('/') + 1));
			effect.AddComponent<EffekseerEmitter>();
			EngineHost.RegisterPrefab(path, effect);
		}
	}

	/// <summary>ConfigManager's window: the BGM, SE and text-speed sliders and the accept button.</summary>
	static ConfigWindow MConfigWindow() {
		GameObject go = Kit.Obj("ConfigWindow");
		go.AddComponent<Image>().sprite = Kit.Sprite("ConfigWindow");
		ConfigWindow window = go.AddComponent<ConfigWindow>();
		Kit.Fill(window);
		string[] sliders = { "bgmSlider", "BgmVolumeChanged", "seSlider", "SeVolumeChanged", "textSlider", "TextSpeedChanged" };
		for (int i = 0; i < sliders.Length; i += 2) {
			Slider slider = (Slider)Kit.Get(window, sliders[i]);
			// Text speed: 0 (0.2 s a character) .. 20 (none), as ConfigWindow converts it.
			slider.maxValue = i == 4 ? 20f : 1f;
			Kit.Bind(slider.gameObject, window, sliders[i + 1]);
		}
		Kit.Button(go, window, "Accept");
		EngineHost.MakePrefab(go);
		return window;
	}
}

/// <summary>
/// What the event system does for a full-screen button: a touch that begins and ends on the
/// screen clicks it (its scene handlers, then listeners added in code).
/// </summary>
public class ScreenTap : MonoBehaviour {
	bool down;

	void Update() {
		if (Input.touchCount == 0) {
			return;
		}
		TouchPhase phase = Input.GetTouch(0).phase;
		Button button = GetComponent<Button>();
		if (phase == TouchPhase.Began) {
			down = true;
		} else if (phase == TouchPhase.Ended && down) {
			down = false;
			if (button.interactable) {
				foreach (Binding b in GetComponents<Binding>()) {
					b.Invoke();
				}
				button.onClick.Invoke();
			}
		}
	}
}
