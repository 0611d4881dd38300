using System.Collections.Generic;
using System.IO;
using System.Linq;
using CharacterDefinition;
using StoryEnums;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Saves are written in this process through the game's statics.
[Collection("InProcess")]
public class StoryTests {
	/// <summary>
	/// Slot 0 written through the game's DataManager: a new game's characters, the story at entry
	/// flag, item index done (running), next opponent next; gen.dat too when cleared.
	/// </summary>
	static string Save(StoryFlagDataIndex flag, int index, AllCharacterList next, bool cleared = false) {
		string dir = HostRun.NewDataDir();
		Application.persistentDataPath = dir;
		SaveDataBase.dataPath = dir + "/data";
		SaveDataBase.generalDataPath = dir + "/gen.dat";
		UnityEngine.Random.InitState(7);
		DataManager dm = DataManager.GetInstance();
		dm.paramData = new ParamData();
		dm.battleData = new BattleData();
		dm.gameData = new GameData();
		dm.storyData = new StoryData();
		dm.trainingData = new TrainingData();
		dm.paramData.characterParamsList = ParamMaker.GetAllCharacterParams();
		dm.storyData.SetStoryFlag(flag);
		dm.storyData.storyRunning = true;
		dm.storyData.storyIndex = index;
		dm.gameData.nextBattle = next;
		dm.SaveData(0);
		GeneralData g = GeneralData.GetInstance();
		g.paidForLatterHalf = g.playedFirstHalf = g.playedLatterHalf = false;
		g.allClearedOnce = cleared;
		if (cleared) {
			GeneralData.WriteGeneralData();
		}
		return dir;
	}

	/// <summary>Just after scene_5_1's heroine fight (item 7), as a pause after it saves.</summary>
	static string BeforeGate(bool cleared = false) {
		return Save(StoryFlagDataIndex.SCENE_5_1, 7, AllCharacterList.ROKURO2, cleared);
	}

	static readonly string[] NewGame = { "tap", "wait 1", "press TitleObject.preExecNewGame", "wait 2" };
	static readonly string[] Continue = { "tap", "wait 1", "press TitleObject.ExecContinue", "wait 2" };
	// The rest of scene_5_1 after its fight, a tap for each line.
	static readonly string[] ToGate = { "tap", "wait 3", "tap", "wait 3", "tap", "wait 4", "tap", "wait 4" };

	static string[] Attack(int n) {
		return Enumerable.Repeat(new[] { "press ActionButton.OnClick 0", "press ActionButton.OnClick 0", "wait 10" }, n).SelectMany(c => c).ToArray();
	}

	static string Run(string dir, params IEnumerable<string>[] parts) {
		return HostRun.Run(dir, 1, parts.SelectMany(p => p).ToArray());
	}

	static string Show(string output, int n) {
		return TitleTests.After(output, "show", n);
	}

	[Fact]
	public void NewGamePlaysTheOpeningWithTapsIntoTraining() {
		string output = Run(HostRun.NewDataDir(), NewGame, new[] { "show", "tap", "wait 2", "show", "tap", "wait 2", "tap", "wait 2", "tap", "wait 3" },
			Attack(8), new[] { "press BattleResultWindow.Tapped", "wait 4", "tap", "wait 3", "tap", "wait 3", "tap", "wait 3", "show", "tap", "wait 3", "show" });
		string first = Show(output, 0);
		Assert.Contains("storyObject(Clone)/serifLLs2/lineExL: 入門", first);
		Assert.Contains("storyObject(Clone)/backGroundImage: [Doujyou]", first);
		Assert.Contains("storyObject(Clone)/LMid/PC(Clone): [PC]", first);
		Assert.Contains("storyObject(Clone)/RMid/LASTBOSS(Clone): [LASTBOSS]", first);
		Assert.Contains("BGM: training", first);
		string second = Show(output, 1);
		Assert.Contains("serifClouds1/nameText: 徹心斎\n", second);
		Assert.Contains("serifClouds1/serifText: 入門希望とは、お前か。\n", second);
		Assert.Contains("StoryLog(Clone)/nameText: 徹心斎\n", second);
		Assert.DoesNotContain("公太朗", second);
		// After the fight: the log rebuilt from before it, and the lines after it.
		string last = Show(output, 2);
		Assert.Contains("serifClouds0/serifText: よ、よろしく…", last);
		Assert.Contains("StoryLog(Clone)/serif: 口だけなら誰でも言える。\\nかかってこい。", last);
		Assert.Contains("StoryLog(Clone)/serif: 私はさゆり。今日から\\nあなたの練習を見てあげる。", last);
		Assert.Contains("Training(Clone)/dataWindow/daysText: ", Show(output, 3));
	}

	[Fact]
	public void SkipAndPassRunItemsWithoutTaps() {
		string output = Run(HostRun.NewDataDir(), NewGame, new[] { "press StoryManager.SetSkip", "press StoryManager.ExitSkip", "wait 3", "show",
			"press StoryManager.SetSkip", "wait 6", "show" }, Attack(8), new[] { "press BattleResultWindow.Tapped", "wait 4",
			"press StoryManager.SetPass", "wait 3", "show" });
		// Skip ended the tap wait; once ended, the next line waits for a tap again.
		Assert.Contains("serifClouds1/serifText: 入門希望とは、お前か。\n", Show(output, 0));
		Assert.DoesNotContain("公太朗", Show(output, 0));
		Assert.Contains("Battle(Clone)/CharacterBaseManager/Enemy/LASTBOSS(Clone)", Show(output, 1));
		Assert.DoesNotContain("storyObject", Show(output, 1));
		// Pass: the lines after the fight shown and logged, no tap.
		Assert.Contains("StoryLog(Clone)/serif: よ、よろしく…", Show(output, 2));
	}

	[Fact]
	public void UnpaidGateShowsTheTicketUntilBought() {
		string dir = BeforeGate();
		string output = Run(dir, Continue, ToGate, new[] { "show", "press PayForLatterHalf.ClickedBuyTicket 1", "wait 1", "show", "buttons",
			"press PayForLatterHalf.GotoTitle", "wait 2", "tap", "press TitleObject.preExecNewGame", "buttons", "press TitleObject.CanceledFromAttension",
			"press TitleObject.BuyTicket", "wait 1", "show", "press PayForLatterHalf.NotBuy", "show", "press PayForLatterHalf.GotoTitle", "wait 2" },
			Continue, new[] { "show" });
		string gate = Show(output, 0);
		Assert.Contains("payForLatterHalfObject(Clone)/children/title: 後半戦チケット\n", gate);
		Assert.Equal(3, gate.Split("PayForLatterHalf.ClickedBuyTicket/price").Length - 1);
		Assert.DoesNotContain("storyObject", gate);
		// The store cannot sell: its failure message and the way back.
		Assert.Contains("children/text: 端末の設定で購入が許可されていません！\\nチケットはタイトル画面で購入できます！", Show(output, 1));
		Assert.Equal("PayForLatterHalf.GotoTitle", TitleTests.After(output, "buttons").Trim());
		Assert.Contains("TitleObject.ExecNewGame", TitleTests.After(output, "buttons", 1));
		Assert.Contains("children/title: 後半戦チケット\\n購入", Show(output, 2));
		Assert.Contains("children/text: タイトル画面に戻ります！", Show(output, 3));
		// Continue on the gate's save: the ticket screen again.
		Assert.Contains("payForLatterHalfObject(Clone)/children/title: 後半戦チケット\n", Show(output, 4));
		Assert.DoesNotContain("storyObject", Show(output, 4));
	}

	[Fact]
	public void ExitInScene51StillStopsAtTheGate() {
		string output = Run(BeforeGate(true), Continue, new[] { "press StoryManager.ExitStory", "wait 3", "show" });
		Assert.Contains("payForLatterHalfObject(Clone)/children/title: 後半戦チケット\n", Show(output, 0));
	}

	/// <summary>The store switch is the test's own call, so the host runs in this process.</summary>
	[Fact]
	public void BoughtTicketGoesOnIntoTheLatterHalf() {
		string dir = BeforeGate();
		string output = HostRun.RunIsolated(dir, 1, game => game.GetType("UnityEngine.Purchasing.StandInStore").GetMethod("SellForTest").Invoke(null, null),
			Continue.Concat(ToGate).Concat(new[] { "press PayForLatterHalf.ClickedBuyTicket", "wait 1", "show", "buttons",
			"press PayForLatterHalf.confirmed", "wait 3", "show" }).ToArray());
		Assert.Contains("children/text: ありがとうございます！\\nひきつづきお楽しみください！", Show(output, 0));
		Assert.Equal("PayForLatterHalf.confirmed", TitleTests.After(output, "buttons").Trim());
		Assert.Contains("Training(Clone)/dataWindow/daysText: ", Show(output, 1));
		Assert.DoesNotContain("payForLatterHalfObject", Show(output, 1));
		// Kept: Continue (a new process) goes on with no ticket screen.
		string again = Run(dir, Continue, new[] { "show" });
		Assert.DoesNotContain("payForLatterHalfObject", Show(again, 0));
		Assert.Contains("Training(Clone)", Show(again, 0));
	}

	[Fact]
	public void EndingRollsAndATapReturnsToTheTitle() {
		string dir = Save(StoryFlagDataIndex.SCENE_9_9, 0, AllCharacterList.HEROIN);
		string output = Run(dir, Continue, new[] { "press StoryManager.SetSkip", "wait 25", "show", "tap", "wait 2", "show" });
		string credits = Show(output, 0);
		Assert.Contains("endingObject(Clone)/endingCloud/nameText: For Playing!", credits);
		Assert.Contains("endingObject(Clone)/LEFT/PC_END(Clone): [PC_END]", credits);
		Assert.Contains("supporters(Clone)/furyoShoko: [furyoShoko]", credits);
		Assert.Equal("MainCanvas/TitleObject/title: [title]", Show(output, 1).Trim());
		// Cleared is kept: the next start offers the credits, and they roll again.
		string next = Run(dir, new[] { "tap", "buttons", "press TitleObject.ShowCredit", "wait 25", "show", "tap", "wait 2", "show" });
		Assert.Contains("TitleObject.ShowCredit", TitleTests.After(next, "buttons"));
		Assert.Contains("supporters(Clone)/primalService: [primalService]", Show(next, 0));
		Assert.Equal("MainCanvas/TitleObject/title: [title]", Show(next, 1).Trim());
	}
}
