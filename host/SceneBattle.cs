using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle prefab (GameManager's battleObject): BattleManager and the parts it drives. The
/// status windows, tips, effects, shutter, sprites, character images and ads live in the main
/// scene; the result window is its own prefab, instantiated into GeneralCanvas.
/// </summary>
public static partial class Scene {
	public static GameObject Battle() {
		GameObject root = Kit.Obj("Battle");
		BattleManager battle = Kit.Child<BattleManager>(root, "BattleManager");
		Kit.Set(battle, "backGroundImage", Kit.Child<Image>(root, "backGroundImage"));

		// The two character bases (player 0, enemy 1), each with its own Animator; the character
		// image copied onto them comes from AnimationCharacters with its Animator.
		CharacterBaseManager bases = Kit.Child<CharacterBaseManager>(root, "CharacterBaseManager");
		BattleCharacterBase[] characterBases = new BattleCharacterBase[2];
		for (int i = 0; i < 2; i++) {
			characterBases[i] = Kit.Child<BattleCharacterBase>(bases.gameObject, ((TargetCharacters)i).ToString());
			characterBases[i].gameObject.AddComponent<Animator>();
		}
		Kit.Set(bases, "characterBases", characterBases);
		Kit.Fill(bases);
		bases.transform.Find("cheer").gameObject.AddComponent<Animator>();

		ActionExecuter executer = Kit.Child<ActionExecuter>(root, "ActionExecuter");
		Kit.Fill(executer);
		Numbers numbers = (Numbers)Kit.Get(executer, "damageNumbers");
		numbers.gameObject.AddComponent<Animator>();
		Sprite[] digits = new Sprite[10];
		for (int i = 0; i < 10; i++) {
			digits[i] = Kit.Sprite(i.ToString());
		}
		foreach (string field in new[] { "digit100", "digit10", "digit1" }) {
			Number digit = (Number)Kit.Get(numbers, field);
			digit.gameObject.AddComponent<Image>();
			Kit.Set(digit, "sprites", digits);
			digit.gameObject.SetActive(false);
		}

		Kit.Child<BattleDataManager>(root, "BattleDataManager");

		// The enemy's candidate actions (three icons, shown by the game).
		ActionManager actions = Kit.Child<ActionManager>(root, "ActionManager");
		Image[] icons = Kit.Many<Image>(actions.gameObject, "enemyActionIcons", 3);
		foreach (Image icon in icons) {
			icon.gameObject.SetActive(false);
		}
		Kit.Set(actions, "enemyActionIcons", icons);

		// Attack, defence and four skill slots; each button is an ActionButton with its Animator.
		ActionUIManager ui = Kit.Child<ActionUIManager>(root, "ActionUIManager");
		ActionButton[] buttons = new ActionButton[6];
		for (int i = 0; i < 6; i++) {
			GameObject go = Kit.Obj("ActionButton.OnClick", ui.gameObject);
			go.AddComponent<Image>();
			go.AddComponent<Button>();
			go.AddComponent<Animator>();
			buttons[i] = go.AddComponent<ActionButton>();
			Kit.Bind(go, buttons[i], "OnClick");
			Kit.Fill(buttons[i]);
		}
		// The first two are fixed in the scene: their art and titles.
		for (int i = 0; i < 2; i++) {
			ActionList action = (ActionList)i;
			buttons[i].SetIcon(Kit.Sprite(action.ToString()));
			buttons[i].SetTitle(action.GetTitle());
		}
		Kit.Set(ui, "actionButtons", buttons);

		// The judge's banner and the game-over screen with its two buttons.
		BattleJudge judge = Kit.Child<BattleJudge>(root, "battleJudge", false);
		judge.gameObject.AddComponent<Image>().sprite = Kit.Sprite("battleJudge");
		judge.gameObject.AddComponent<Animator>();
		GameObject gameOver = Kit.Obj("gameOver", root, false);
		gameOver.AddComponent<Image>().sprite = Kit.Sprite("gameOver");
		Button retry = Kit.Button(gameOver, battle, "Retry");
		Kit.Set(battle, "retryButton", retry);
		Kit.Set(battle, "retryButtonText", Kit.Child<Text>(retry.gameObject, "retryButtonText"));
		Kit.Button(gameOver, battle, "GotoTitle");
		Kit.Set(battle, "battleJudge", judge);
		Kit.Set(battle, "gameOver", gameOver);
		Kit.Set(battle, "battleResultWindow", ResultWindow());

		EngineHost.MakePrefab(root);
		return root;
	}

	/// <summary>
	/// The result window prefab: one row per enemy of the fight (three at most), the EXP total,
	/// the perfect-win banner and the tap that closes it.
	/// </summary>
	static BattleResultWindow ResultWindow() {
		BattleResultWindow window = Kit.Child<BattleResultWindow>(null, "BattleResultWindow");
		BattleResultItem[] items = new BattleResultItem[3];
		for (int i = 0; i < 3; i++) {
			items[i] = Kit.Child<BattleResultItem>(window.gameObject, "items" + i, false);
			GameObject[] backs = new GameObject[2];
			for (int j = 0; j < 2; j++) {
				backs[j] = Kit.Obj("backs" + j, items[i].gameObject);
				backs[j].AddComponent<Image>().sprite = Kit.Sprite(((WinLose)j).ToString());
			}
			Kit.Set(items[i], "backs", backs);
			Kit.Fill(items[i]);
		}
		Kit.Set(window, "items", items);
		Kit.Fill(window);
		((Text)Kit.Get(window, "expText")).gameObject.SetActive(false);
		GameObject perfect = (GameObject)Kit.Get(window, "perfectWin");
		perfect.AddComponent<Image>().sprite = Kit.Sprite("perfectWin");
		perfect.AddComponent<Animator>();
		perfect.SetActive(false);
		Kit.Button(window.gameObject, window, "Tapped");
		EngineHost.MakePrefab(window.gameObject);
		return window;
	}
}
