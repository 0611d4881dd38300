/*
 * Builds the training prefab. TrainingManager, TrainingExecuter, TrainingScheduler and MenuManager
 * sit together on one root, and each is given its children through Kit.Set by field name. Many
 * buttons share a name, such as five "ScheduleIcon.OnTapped" cells and six "ParamItem.SelectItem"
 * items, so press tells them apart by index in creation order. The skill list item, skill-set item
 * and skill-set window are registered by path before the root itself is made a prefab.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The training prefab (GameManager's trainingObject) and the prefabs its parts load or
/// instantiate: the skill list item, the skill-set window and its item (loaded by path), the
/// recover-days window and the days-out dialog.
/// </summary>
public static partial class Scene {
	public static GameObject Training() {
		GameObject root = Kit.Obj("Training");
		TrainingManager manager = root.AddComponent<TrainingManager>();
		TrainingExecuter executer = root.AddComponent<TrainingExecuter>();
		TrainingScheduler scheduler = root.AddComponent<TrainingScheduler>();
		MenuManager menuManager = root.AddComponent<MenuManager>();

		// The background gets no sprite here. The player and heroine images get named blank
		// sprites and the Animators their poses play on.
		Image background = Kit.Child<Image>(root, "backgroundImage");
		Image player = Kit.Child<Image>(root, "playerImage");
		player.sprite = Kit.Sprite("PC");
		player.gameObject.AddComponent<Animator>();
		Image heroin = Kit.Child<Image>(root, "heroinImage");
		heroin.sprite = Kit.Sprite("HEROIN");
		heroin.gameObject.AddComponent<Animator>();
		// Fill creates tpTitle, so its text can be set only after the Fill call.
		TrainingIndicator indicator = Kit.Child<TrainingIndicator>(root, "indicator", false);
		Kit.Fill(indicator);
		((Text)Kit.Get(indicator, "tpTitle")).text = "TP";
		// This window hangs from the root; the data menu gets a second one of its own.
		DataWindow dataWindow = TDataWindow(root, "dataWindow");

		// The week's five day cells: a tap on cell K clears day K; the icon inside shows its menu.
		ScheduleWindow scheduleWindow = Kit.Child<ScheduleWindow>(root, "scheduleWindow", false);
		// Cells get WeekDay 0..4 in order, so "press ScheduleIcon.OnTapped 2" taps the cell for
		// WeekDay 2 while the window is shown.
		Image[] icons = new Image[5];
		for (int i = 0; i < icons.Length; i++) {
			GameObject cell = Kit.Obj("ScheduleIcon.OnTapped", scheduleWindow.gameObject);
			cell.AddComponent<Image>();
			cell.AddComponent<Button>();
			ScheduleIcon tapped = cell.AddComponent<ScheduleIcon>();
			Kit.Set(tapped, "weekDay", (WeekDay)i);
			Kit.Bind(cell, tapped, "OnTapped");
			icons[i] = Kit.Child<Image>(cell, "icons" + i, false);
		}
		Kit.Set(scheduleWindow, "icons", icons);
		// Appears as "TrainingScheduler.ExecSchedule" inside the schedule window.
		Kit.Button(scheduleWindow.gameObject, scheduler, "ExecSchedule");

		// Tabs by TrainingMode (MenuManager.ShowTabs picks the visible ones).
		GameObject tabBar = Kit.Obj("tabs", root);
		// Tab i holds TrainingMode i; every tab starts hidden.
		TrainingTab[] tabs = new TrainingTab[5];
		for (int i = 0; i < tabs.Length; i++) {
			GameObject tab = Kit.Obj("TrainingTab.Tapped", tabBar, false);
			tab.AddComponent<Image>();
			tab.AddComponent<Button>();
			tabs[i] = tab.AddComponent<TrainingTab>();
			Kit.Set(tabs[i], "mode", (TrainingMode)i);
			Kit.Bind(tab, tabs[i], "Tapped");
		}

		// The menus, indexed by TrainingMode.
		GameObject menus = Kit.Obj("menues", root);
		ParamMenu paramMenu = Kit.Child<ParamMenu>(menus, "paramMenu", false);
		ParamItem[] items = new ParamItem[5];
		// Runs six times: i = 0..4 fill items, and i = 5 builds the Rest item, which is kept out
		// of the array.
		for (int i = 0; i <= items.Length; i++) {
			// The five parameter menus, then Rest (no level, so not among the items ResetItems updates).
			TrainingMenu menu = i < items.Length ? (TrainingMenu)i : TrainingMenu.Rest;
			ParamItem item = Kit.Child<ParamItem>(paramMenu.gameObject, menu.ToString());
			Kit.Set(item, "menu", menu);
			Kit.Fill(item);
			// All six buttons are named "ParamItem.SelectItem", so index 5 presses Rest.
			Kit.Button(item.gameObject, item, "SelectItem");
			if (i < items.Length) {
				items[i] = item;
			}
		}
		Kit.Set(paramMenu, "items", items);

		SkillMenu skillMenu = Kit.Child<SkillMenu>(menus, "skillMenu", false);
		Kit.Fill(skillMenu);
		Kit.Button(skillMenu.gameObject, skillMenu, "OpenSkillSetWindow");

		DataMenu dataMenu = Kit.Child<DataMenu>(menus, "dataMenu", false);
		// The window is set before Fill, which fills only empty fields and so keeps it.
		Kit.Set(dataMenu, "dataWindow", TDataWindow(dataMenu.gameObject, "dataWindow"));
		Kit.Fill(dataMenu);
		Kit.Button(dataMenu.gameObject, dataMenu, "OnTap");
		Kit.Button(dataMenu.gameObject, dataMenu, "SaveData");
		Kit.Button(dataMenu.gameObject, dataMenu, "LoadData");

		SpecialMenu specialMenu = Kit.Child<SpecialMenu>(menus, "specialMenu", false);
		TOpponentMenu(specialMenu, "ExecSpecial");
		BattleMenu battleMenu = Kit.Child<BattleMenu>(menus, "battleMenu", false);
		TOpponentMenu(battleMenu, "ExecBattle");

		Kit.Set(menuManager, "menues", new GameObject[] {
			paramMenu.gameObject, skillMenu.gameObject, dataMenu.gameObject, specialMenu.gameObject, battleMenu.gameObject });
		Kit.Set(menuManager, "paramMenu", paramMenu);
		Kit.Set(menuManager, "skillMenu", skillMenu);
		Kit.Set(menuManager, "tabs", tabs);
		Kit.Set(menuManager, "dataWindow", dataWindow);

		// Named "TrainingManager.Config" and "TrainingManager.RecoverDate" on the root.
		Button config = Kit.Button(root, manager, "Config");
		Button recover = Kit.Button(root, manager, "RecoverDate");
		// One game-over dialog instance is shared by the manager and the executer.
		TrainingGameover gameOver = TGameover();
		manager.trainingScheduler = scheduler;
		manager.backgroundImage = background;
		manager.heroinImage = heroin;
		manager.gameOver = gameOver;
		manager.recoverDateWindow = TRecoverDateWindow();
		manager.recoverDateButton = recover;
		manager.dataWindow = dataWindow;
		manager.configButton = config;
		// recoverDateButton and recoveryDateButton both hold the same button.
		manager.recoveryDateButton = recover;

		// The executer and the manager share the one scheduler on the root.
		executer.trainingScheduler = scheduler;
		Kit.Set(executer, "playerImage", player);
		Kit.Set(executer, "heroinImage", heroin);
		Kit.Set(executer, "indicator", indicator);
		// Never read by the code; an unshown window of its own.
		StatusWindow pcStatus = TStatusWindow(root, "pcStatusWindow");
		pcStatus.gameObject.SetActive(false);
		Kit.Set(executer, "pcStatusWindow", pcStatus);
		Kit.Set(executer, "dataWindow", dataWindow);
		Kit.Set(executer, "gameOver", gameOver);
		Kit.Set(scheduler, "scheduleWindow", scheduleWindow);

		// These three are reached by path, so they are registered before the root is made a
		// prefab.
		TSkillItem();
		// A null parent makes the item a root of its own.
		EngineHost.RegisterPrefab("Prefabs/Training/SkillSetItem", TSkillSetItem(null, "SkillSetItem").gameObject);
		TSkillSetWindow();
		EngineHost.MakePrefab(root);
		return root;
	}

	/// <summary>SpecialMenu or BattleMenu: the opponent's status and skills, and the start button.</summary>
	static void TOpponentMenu(MonoBehaviour menu, string exec) {
		// Gives the menu a status window, four skill icons (skillIcons0..3) and a start button
		// named after the menu type, e.g. "SpecialMenu.ExecSpecial".
		Kit.Set(menu, "status", TStatusWindow(menu.gameObject, "status"));
		Kit.Set(menu, "skillIcons", Kit.Many<Image>(menu.gameObject, "skillIcons", 4));
		Kit.Set(menu, "button", Kit.Button(menu.gameObject, menu, exec));
	}

	/// <summary>
	/// The week sprites are named after WeekDay 0..6 in order.
	/// </summary>
	static DataWindow TDataWindow(GameObject parent, string name) {
		DataWindow window = Kit.Child<DataWindow>(parent, name);
		WeekIndicator week = Kit.Child<Image>(window.gameObject, "weekIndicator").gameObject.AddComponent<WeekIndicator>();
		Sprite[] days = new Sprite[7];
		for (int i = 0; i < days.Length; i++) {
			days[i] = Kit.Sprite(((WeekDay)i).ToString());
		}
		Kit.Set(week, "sprites", days);
		Kit.Set(window, "weekIndicator", week);
		// weekIndicator is already set, so Fill leaves it alone.
		Kit.Fill(window);
		return window;
	}

	static StatusWindow TStatusWindow(GameObject parent, string name) {
		StatusWindow window = Kit.Child<StatusWindow>(parent, name);
		// Index 0 is the training background, index 1 the battle one.
		Kit.Set(window, "backGroundSprites", new Sprite[] { Kit.Sprite("Training"), Kit.Sprite("Battle") });
		// By SubParam; MaxHp and MaxSp have no text (the code skips empty slots).
		string[] names = { null, null, "Hp", "Sp", "Damage", "Armor", "HitRate", "AvoidRate", "HitCount" };
		GameObject box = Kit.Obj("paramTexts", window.gameObject);
		Text[] texts = new Text[names.Length];
		// Starting at 2 leaves slots 0 and 1 null; the children are named Hp through HitCount.
		for (int i = 2; i < names.Length; i++) {
			texts[i] = Kit.Child<Text>(box, names[i]);
		}
		Kit.Set(window, "paramTexts", texts);
		Kit.Fill(window);
		return window;
	}

	/// <summary>"Prefabs/Training/SkillItem": one learnable skill in the skill menu's list.</summary>
	static void TSkillItem() {
		GameObject go = Kit.Obj("SkillItem");
		SkillItem item = go.AddComponent<SkillItem>();
		Kit.Fill(item);
		Kit.Button(go, item, "SelectItem");
		EngineHost.RegisterPrefab("Prefabs/Training/SkillItem", go);
	}

	/// <summary>An equip slot or a learned skill ("Prefabs/Training/SkillSetItem").</summary>
	static SkillSetItem TSkillSetItem(GameObject parent, string name) {
		GameObject go = Kit.Obj(name, parent);
		SkillSetItem item = go.AddComponent<SkillSetItem>();
		Kit.Fill(item);
		// Every item and slot has a button named "SkillSetItem.OnTap".
		Kit.Button(go, item, "OnTap");
		return item;
	}

	/// <summary>"Prefabs/Training/SkillSetWindow": four equip slots above the learned skills.</summary>
	static void TSkillSetWindow() {
		GameObject go = Kit.Obj("SkillSetWindow");
		SkillSetWindow window = go.AddComponent<SkillSetWindow>();
		GameObject slots = Kit.Obj("setItems", go);
		SkillSetItem[] items = new SkillSetItem[4];
		for (int i = 0; i < items.Length; i++) {
			items[i] = TSkillSetItem(slots, "setItems" + i);
			// setItemNum gives each slot its position 0..3.
			items[i].setItemNum = i;
		}
		Kit.Set(window, "setItems", items);
		Kit.Fill(window);
		Kit.Button(go, window, "Close");
		EngineHost.RegisterPrefab("Prefabs/Training/SkillSetWindow", go);
	}

	static RecoverDateWindow TRecoverDateWindow() {
		GameObject go = Kit.Obj("RecoverDateWindow");
		RecoverDateWindow window = go.AddComponent<RecoverDateWindow>();
		Kit.Child<Text>(go, "message").text = "広告を見て日数を30日、EXPを100追加しますか？";
		Kit.Button(go, window, "ShowAds");
		Kit.Button(go, window, "Exit");
		EngineHost.MakePrefab(go);
		return window;
	}

	static TrainingGameover TGameover() {
		GameObject go = Kit.Obj("TrainingGameover");
		TrainingGameover dialog = go.AddComponent<TrainingGameover>();
		Kit.Child<Text>(go, "message").text = "日数がなくなりました";
		// The ShowAds button is also the dialog's retryButton, with its label as a child.
		Button retry = Kit.Button(go, dialog, "ShowAds");
		Kit.Set(dialog, "retryButton", retry);
		Text label = Kit.Child<Text>(retry.gameObject, "retryButtonText");
		label.text = "広告を見て30日追加";
		Kit.Set(dialog, "retryButtonText", label);
		Kit.Button(go, dialog, "GotoTitle");
		EngineHost.MakePrefab(go);
		return dialog;
	}
}
