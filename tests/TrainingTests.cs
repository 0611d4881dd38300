using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// Saves are written in this process through the game's static paths: with the battle tests, alone.
[Collection("InProcess")]
public class TrainingTests {
	/// <summary>
	/// Slot 0 as the game's writer makes it, at story entry 12 (SpecialClear: no story on a training
	/// or rest day, the weekend special is a fight): the player at Power, Tec, Speed, Tough 1 and
	/// Mental 3 (18 HP, 70 EXP at most), Power 1 TP short of LV 2, DamageAttack at skillLevel.
	/// </summary>
	static string Save(WeekDay day, int days, int exp, bool down = false, int skillLevel = 0) {
		string dir = HostRun.NewDataDir();
		SaveDataBase.dataPath = dir + "/data";
		UnityEngine.Random.InitState(3);
		SaveData save = new SaveData();
		save.paramData.characterParamsList = ParamMaker.GetAllCharacterParams();
		CharacterParams pc = new CharacterParams(1, 1, 1, 1, 3);
		pc.mainParams[(int)MainParam.Power].tp = 19;
		save.paramData.pcParams = pc;
		save.paramData.exp = exp;
		save.paramData.skills[0].level = skillLevel;
		save.storyData.storyFlagDataIndex = 12;
		save.gameData.weekDay = day;
		save.gameData.days = days;
		save.gameData.downFlag = down;
		SaveDataWriter.Write(save, 0);
		return dir;
	}

	/// <summary>Continue from the title (training is set up 0.5 s later), then wait, then the commands.</summary>
	static string Run(string dir, string wait, params string[] commands) {
		return HostRun.Run(dir, 1, new[] { "tap", "wait 1", "press TitleObject.ExecContinue", "wait " + wait }.Concat(commands).ToArray());
	}

	static string[] Press(string name, params int[] ks) {
		return ks.Select(k => "press " + name + " " + k).ToArray();
	}

	const string Training = "sceneObjects/Training(Clone)/";

	[Fact]
	public void MondayPlanIsRefusedUntilFullThenTheWeekRunsToSaturday() {
		// Four LV 1 menus cost 5 EXP each: 20 EXP plans Power, Tec, Rest, Speed, Tough exactly.
		string output = Run(Save(WeekDay.Mon, 100, 20), "2", Press("ParamItem.SelectItem", 0, 1, 5, 2, 3)
			.Concat(new[] { "show", "press ScheduleIcon.OnTapped 2", "press TrainingScheduler.ExecSchedule", "wait 2", "show",
				"press ParamItem.SelectItem 4", "wait 3", "show", "press ParamItem.SelectItem 5", "press TrainingScheduler.ExecSchedule",
				"wait 1", "show", "wait 9", "show", "buttons" }).ToArray());
		string plan = TitleTests.After(output, "show");
		Assert.Contains("scheduleWindow/ScheduleIcon.OnTapped/icons2: [icon_rest]", plan);
		Assert.Contains("scheduleWindow/ScheduleIcon.OnTapped/icons4: [icon_param_tough]", plan);
		// The preview: EXP 20 - 4 x 5, HP 18 - 4 x 4 + 6.
		Assert.Contains("pcWindow/expGuage/expText: 0", plan);
		Assert.Contains("pcWindow/paramTexts/Hp: 8", plan);
		string notFull = TitleTests.After(output, "show", 1);
		Assert.DoesNotContain("icons2", notFull);
		Assert.Contains("textLines0: スケジュールが空いてますよ！", notFull);
		// Mental costs 10 with no EXP left: refused; the hint is typed once and stays.
		string expZero = TitleTests.After(output, "show", 2);
		Assert.DoesNotContain("icons2", expZero);
		Assert.Contains("textLines0: EXPが足りません！", expZero);
		Assert.Contains("textLines1: 特訓か挑戦で貯めてください！", expZero);
		string monday = TitleTests.After(output, "show", 3);
		Assert.Contains(Training + "indicator/title: 力", monday);
		Assert.DoesNotContain("scheduleWindow", monday);
		// Five days later: Saturday, Power levelled up, Tough raised, the weekend's four tabs.
		string saturday = TitleTests.After(output, "show", 4);
		Assert.Contains(Training + "dataWindow/weekIndicator: [Sat]", saturday);
		Assert.Contains(Training + "dataWindow/daysText: 95", saturday);
		Assert.Contains("paramMenu/PushUp/levelText: LV 2", saturday);
		Assert.DoesNotContain("paramMenu/Tough/tpText: 0/20", saturday);
		Assert.Contains("TrainingTab.Tapped x4", TitleTests.After(output, "buttons"));
	}

	[Fact]
	public void WeekendDownDayRunsByItselfThenOneChosenActionRunsAtOnce() {
		string output = Run(Save(WeekDay.Sat, 100, 20, true), "1", "show", "wait 2", "show", "buttons",
			"press ParamItem.SelectItem 0", "wait 3", "show", "buttons");
		Assert.Contains(Training + "indicator/title: ダウン", TitleTests.After(output, "show"));
		string sunday = TitleTests.After(output, "show", 1);
		Assert.Contains("dataWindow/weekIndicator: [Sun]", sunday);
		Assert.DoesNotContain("indicator", sunday);
		Assert.Contains("TrainingTab.Tapped x4", TitleTests.After(output, "buttons"));
		string monday = TitleTests.After(output, "show", 2);
		Assert.Contains("dataWindow/weekIndicator: [Mon]", monday);
		Assert.Contains("dataWindow/daysText: 98", monday);
		Assert.Contains("paramMenu/PushUp/levelText: LV 2", monday);
		Assert.Contains("TrainingScheduler.ExecSchedule", TitleTests.After(output, "buttons", 1));
	}

	[Fact]
	public void EquippedSkillBecomesABattleButton() {
		string output = Run(Save(WeekDay.Sat, 100, 20, false, 2), "2", "press TrainingTab.Tapped 1", "wait 1",
			"press SkillMenu.OpenSkillSetWindow", "wait 1", "show", "press SkillSetItem.OnTap 4", "press SkillSetItem.OnTap 1",
			"press SkillSetItem.OnTap 4", "press SkillSetItem.OnTap 0", "wait 1", "show", "wait 3", "show", "press SkillSetWindow.Close", "wait 1",
			"press TrainingTab.Tapped 3", "wait 1", "press SpecialMenu.ExecSpecial", "wait 5", "show", "buttons");
		string window = TitleTests.After(output, "show");
		// Mental 3 allows the Mental skills; DamageAttack at LV 2 gives two learned entries.
		Assert.Contains("skillMenu/scrollContentObject/SkillItem(Clone)/title: 心攻撃", window);
		Assert.Contains("learnedSkillView/itemContentObject/SkillSetItem(Clone)/levelText: LV 2", window);
		Assert.DoesNotContain("setItems0/titleText", window);
		// Equipped into slots 0 and 1, slot 0 unequipped again: slot 1 keeps LV 1.
		string set = TitleTests.After(output, "show", 1);
		Assert.DoesNotContain("setItems0/titleText", set);
		Assert.Contains("setItems1/titleText: 力攻撃", set);
		// The equipped skill's hint shows for 3 seconds, then the equipping hint is back.
		Assert.DoesNotContain("装備するスキル", set);
		Assert.Contains("textLines0: 装備するスキルを選んでください！", TitleTests.After(output, "show", 2));
		string battle = TitleTests.After(output, "show", 3);
		Assert.Contains("ActionUIManager/ActionButton.OnClick/title: 力攻撃", battle);
		Assert.Contains("ActionButton.OnClick x3", TitleTests.After(output, "buttons"));
	}

	[Fact]
	public void DataMenuSavesCyclesAndLoadsASlot() {
		string dir = Save(WeekDay.Mon, 100, 20);
		string output = Run(dir, "2", "press TrainingTab.Tapped 2", "wait 1", "show", "press DataMenu.SaveData", "show",
			"press DataMenu.OnTap", "show", "press DataMenu.OnTap", "press DataMenu.OnTap", "show",
			"press TrainingTab.Tapped 0", "press ParamItem.SelectItem 0", "press TrainingTab.Tapped 2", "press DataMenu.LoadData",
			"wait 3", "show", "buttons");
		Assert.Contains("dataMenu/dataText: Data 1", TitleTests.After(output, "show"));
		Assert.DoesNotContain("dataMenu/dataWindow", TitleTests.After(output, "show"));
		Assert.Contains("dataMenu/dataWindow/daysText: 100", TitleTests.After(output, "show", 1));
		Assert.Contains("dataMenu/dataText: Data 2", TitleTests.After(output, "show", 2));
		Assert.DoesNotContain("dataMenu/dataWindow", TitleTests.After(output, "show", 2));
		Assert.Contains("dataMenu/dataWindow/weekIndicator: [Mon]", TitleTests.After(output, "show", 3));
		Assert.True(File.Exists(Path.Combine(dir, "data1.dat")));
		// Loaded: a fresh Monday on one training screen, the planned day and its EXP gone.
		string loaded = TitleTests.After(output, "show", 4);
		Assert.DoesNotContain("icons0", loaded);
		Assert.Contains("pcWindow/expGuage/expText: 20", loaded);
		Assert.Contains("textLines0: 月曜日です！", loaded);
		Assert.Contains("TrainingManager.Config\n", TitleTests.After(output, "buttons"));
	}

	[Fact]
	public void DaysRunOutAndAreRecoveredByAds() {
		string output = Run(Save(WeekDay.Mon, 1, 20), "2", Press("ParamItem.SelectItem", 5, 5, 5, 5, 5)
			.Concat(new[] { "press TrainingScheduler.ExecSchedule", "wait 3", "show", "buttons", "press TrainingGameover.ShowAds",
				"wait 8", "show", "press TrainingManager.RecoverDate", "wait 1", "buttons", "press RecoverDateWindow.ShowAds", "wait 1", "show" }).ToArray());
		// One day used: the days-out dialog, training held until a choice.
		Assert.Contains("GeneralCanvas/TrainingGameover(Clone)/message", TitleTests.After(output, "show"));
		Assert.Equal(new[] { "TrainingGameover.ShowAds", "TrainingGameover.GotoTitle" },
			TitleTests.After(output, "buttons").Split('\n', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries));
		string saturday = TitleTests.After(output, "show", 1);
		Assert.Contains("dataWindow/weekIndicator: [Sat]", saturday);
		Assert.Contains("dataWindow/daysText: 26", saturday);
		Assert.DoesNotContain("TrainingGameover", saturday);
		Assert.Contains("RecoverDateWindow.Exit", TitleTests.After(output, "buttons", 1));
		string recovered = TitleTests.After(output, "show", 2);
		Assert.Contains("dataWindow/daysText: 56", recovered);
		Assert.Contains("pcWindow/expGuage/expText: 120", recovered);
		Assert.DoesNotContain("RecoverDateWindow", recovered);

		// A save with no days left: the dialog comes first; the title saves slot 0 and returns.
		string title = Run(Save(WeekDay.Mon, 0, 20), "2", "buttons",
			"press TrainingGameover.GotoTitle", "wait 2", "show", "buttons");
		Assert.Contains("TrainingGameover.GotoTitle", TitleTests.After(title, "buttons"));
		Assert.Contains("TitleObject/title: [title]", TitleTests.After(title, "show"));
		Assert.DoesNotContain("Training(Clone)", TitleTests.After(title, "show"));
		Assert.Contains("TitleObject.OnTapTouchCatcher", TitleTests.After(title, "buttons", 1));
	}

	[Fact]
	public void WithNoAdTheDaysButtonsAreDisabled() {
		string output = HostRun.RunIsolated(Save(WeekDay.Mon, 0, 20), 1, HostRun.NoAds,
			"tap", "wait 1", "press TitleObject.ExecContinue", "wait 2", "show", "buttons");
		Assert.Contains("retryButtonText: 広告がないので日数追加できません", TitleTests.After(output, "show"));
		string buttons = TitleTests.After(output, "buttons");
		Assert.Contains("TrainingGameover.GotoTitle", buttons);
		Assert.DoesNotContain("TrainingGameover.ShowAds", buttons);
		Assert.DoesNotContain("TrainingManager.RecoverDate", buttons);
	}

	[Fact]
	public void AdsThatComeBackEnableTheDaysButtonAndAnAdNotWatchedGivesNothing() {
		string output = HostRun.RunIsolated(Save(WeekDay.Mon, 100, 20), 1, HostRun.NoAds, new[] { "tap", "wait 1",
			"press TitleObject.ExecContinue", "wait 2", "buttons" }.Concat(Press("ParamItem.SelectItem", 5, 5, 5, 5, 5)).Concat(new[] {
			"#ads on", "press TrainingScheduler.ExecSchedule", "wait 9", "buttons", "press TrainingManager.RecoverDate", "wait 1",
			"#ads off", "press RecoverDateWindow.ShowAds", "wait 1", "buttons", "#ads on", "press RecoverDateWindow.ShowAds", "wait 1", "show" }).ToArray());
		Assert.DoesNotContain("TrainingManager.RecoverDate", TitleTests.After(output, "buttons"));
		// Saturday's start finds an ad ready: the button works again.
		Assert.Contains("TrainingManager.RecoverDate", TitleTests.After(output, "buttons", 1));
		// The ad that failed left the window open and gave nothing; the watched one gave 30 days once.
		Assert.Contains("RecoverDateWindow.Exit", TitleTests.After(output, "buttons", 2));
		string recovered = TitleTests.After(output, "show");
		Assert.Contains("dataWindow/daysText: 125", recovered);
		Assert.Contains("pcWindow/expGuage/expText: 120", recovered);
		Assert.DoesNotContain("RecoverDateWindow", recovered);
	}
}
