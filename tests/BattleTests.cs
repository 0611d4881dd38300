using System.Collections.Generic;
using System.Linq;
using Xunit;

// Tests that use the game's static state in this process (save paths, DataManager, Random) run
// one at a time, alone.
[CollectionDefinition("InProcess", DisableParallelization = true)]
public class InProcess { }

/// <summary>
/// Save sets SaveDataBase.dataPath and the Random seed in this process, so these tests must not run
/// alongside others that use the same statics.
/// </summary>
[Collection("InProcess")]
public class BattleTests {
	/// <summary>
	/// Slot 0 as the game's writer makes it: a Saturday at story entry flagIndex, next opponent
	/// next, the special cleared or not; a strong player (all main params 20, skill at LV 1 in
	/// its first slot) or the new game's weak one with hp HP.
	/// </summary>
	static string Save(int flagIndex, AllCharacterList next, bool cleared, bool strong, int hp = 0, ActionList skill = ActionList.None) {
		// A fresh folder per test, so no run sees another test's slots.
		string dir = HostRun.NewDataDir();
		// The static save path is pointed into the new folder before the slot is written below.
		SaveDataBase.dataPath = dir + "/data";
		// The seed is fixed so the parameter list made next is the same on every run.
		UnityEngine.Random.InitState(7);
		SaveData save = new SaveData();
		CharacterParams[] list = ParamMaker.GetAllCharacterParams();
		if (strong) {
			// Index 0 is the player. All four skill slots are emptied first, so only the chosen
			// skill can appear.
			list[0] = new CharacterParams(20, 20, 20, 20, 20);
			for (int i = 0; i < 4; i++) {
				list[0].skills[i] = ActionList.None.GetSkill();
			}
			list[0].skills[0] = skill.GetSkill();
			// With no skill given, the slot keeps ActionList.None at level 0 rather than LV 1.
			list[0].skills[0].level = skill == ActionList.None ? 0 : 1;
		} else {
			// The weak player keeps the generated parameters and only has its hp overwritten.
			list[0].hp = hp;
		}
		save.paramData.characterParamsList = list;
		save.storyData.storyFlagDataIndex = flagIndex;
		save.storyData.specialCleared = cleared;
		save.gameData.nextBattle = next;
		// Saturday of day 100. After a Saturday battle the next screen shows Sun and 99, as
		// SpecialWonAtSpecialClearOpensTheChallenge checks.
		save.gameData.weekDay = WeekDay.Sat;
		save.gameData.days = 100;
		SaveDataWriter.Write(save, 0);
		return dir;
	}

	/// <summary>
	/// Taps the title and continues from slot 0, the slot Save writes.
	/// </summary>
	static readonly string[] Continue = { "tap", "wait 1", "press TitleObject.ExecContinue", "wait 3" };

	/// <summary>n turns of attack: select, confirm, let the turn play out.</summary>
	static string[] Attack(int n) {
		// Gives three commands per turn, so Attack(3) yields nine. The same array is repeated and
		// SelectMany flattens the copies.
		return Enumerable.Repeat(new[] { "press ActionButton.OnClick 0", "press ActionButton.OnClick 0", "wait 10" }, n).SelectMany(c => c).ToArray();
	}

	/// <summary>Continue, the challenge tab's fight, eight turns of attack (lost by a weak player), the result closed.</summary>
	static string[] LoseChallenge() {
		// Tab 4 is the challenge tab. Eight attack turns are enough for a weak player to lose.
		return Continue.Concat(new[] { "press TrainingTab.Tapped 4", "wait 1", "press BattleMenu.ExecBattle", "wait 3",
			"press StoryManager.SetSkip", "wait 5" }).Concat(Attack(8)).Concat(new[] { "press BattleResultWindow.Tapped", "wait 3" }).ToArray();
	}

	/// <summary>
	/// Flattens the command groups in order and always runs the host with seed 1.
	/// </summary>
	static string Run(string dir, params IEnumerable<string>[] parts) {
		return HostRun.Run(dir, 1, parts.SelectMany(p => p).ToArray());
	}

	[Fact]
	public void OpeningBattleIsFoughtToItsResultAndTheSceneResumes() {
		// Starts from an empty folder, so a new game plays the opening, which leads into the
		// battle with LASTBOSS.
		string output = Run(HostRun.NewDataDir(), new[] { "tap", "wait 1", "press TitleObject.preExecNewGame", "wait 3",
			"press StoryManager.SetSkip", "wait 10", "show" }, Attack(3), new[] { "show", "press BattleResultWindow.Tapped", "wait 3", "show" });
		string fight = TitleTests.After(output, "show");
		Assert.Contains("Battle(Clone)/CharacterBaseManager/Enemy/LASTBOSS(Clone): [LASTBOSS]", fight);
		Assert.Contains("enemyWindow/characterImage: [LASTBOSS]", fight);
		Assert.Contains("ActionUIManager/ActionButton.OnClick/title: 攻撃", fight);
		// The player falls to 30% or less: a loss against LASTBOSS, its EXP listed.
		string result = TitleTests.After(output, "show", 1);
		// backs1 marks a loss, and backs0 marks a win in the tests below.
		Assert.Contains("BattleResultWindow(Clone)/items0/backs1: [Lose]", result);
		Assert.Contains("BattleResultWindow(Clone)/items0/characterImage: [LASTBOSS]", result);
		Assert.Contains("BattleResultWindow(Clone)/expText: ", result);
		Assert.DoesNotContain("perfectWin", result);
		string after = TitleTests.After(output, "show", 2);
		Assert.Contains("storyObject(Clone)", after);
		Assert.DoesNotContain("Battle(Clone)", after);
	}

	[Fact]
	public void SpecialWonAtSpecialClearOpensTheChallenge() {
		// Entry 12 with the special not yet cleared, a strong player and ROKURO next.
		string dir = Save(12, AllCharacterList.ROKURO, false, true);
		// Tab 3 opens the special menu, and two attack turns win it.
		string output = Run(dir, Continue, new[] { "press TrainingTab.Tapped 3", "wait 1", "show", "press SpecialMenu.ExecSpecial", "wait 3" },
			Attack(2), new[] { "show", "press BattleResultWindow.Tapped", "wait 3", "press StoryManager.SetSkip", "wait 10", "show", "buttons" });
		Assert.Contains("specialMenu/status/characterImage: [ROKURO]", TitleTests.After(output, "show"));
		string result = TitleTests.After(output, "show", 1);
		Assert.Contains("Enemy/HEROIN(Clone): [HEROIN]", result);
		Assert.Contains("items0/backs0: [Win]", result);
		Assert.Contains("BattleResultWindow(Clone)/perfectWin: [perfectWin]", result);
		// The clear story played; Sunday's training now has the challenge tab.
		string after = TitleTests.After(output, "show", 2);
		Assert.Contains("dataWindow/weekIndicator: [Sun]", after);
		Assert.Contains("dataWindow/daysText: 99", after);
		// Takes the EXP text from the result window, up to its line end, so the training screen
		// can be checked for the same figure.
		string exp = result.Split("BattleResultWindow(Clone)/expText: ")[1].Split('\n')[0];
		Assert.Contains("pcWindow/expGuage/expText: " + exp + "\n", after);
		// Five tabs now, one more than the four of the special-clear story.
		Assert.Contains("TrainingTab.Tapped x5", TitleTests.After(output, "buttons"));
	}

	[Fact]
	public void LoweringSkillAtLevelOneLastsEightTurns() {
		string dir = Save(12, AllCharacterList.ROKURO, false, true, 0, ActionList.HitDown);
		// Pressing the second action button twice is one turn, like an attack.
		string[] defend = { "press ActionButton.OnClick 1", "press ActionButton.OnClick 1", "wait 10" };
		// The third button is pressed twice for the lowering skill's turn, then six defended turns
		// follow before the last show.
		string output = Run(dir, Continue, new[] { "press TrainingTab.Tapped 3", "wait 1", "press SpecialMenu.ExecSpecial", "wait 3", "show",
			"press ActionButton.OnClick 2", "press ActionButton.OnClick 2", "wait 10", "show" }, Enumerable.Repeat(defend, 6).SelectMany(c => c), new[] { "show" });
		// The enemy's hit rate is 8 before the skill and 7 after it.
		Assert.Contains("enemyWindow/paramTexts/HitRate: 8\n", TitleTests.After(output, "show"));
		Assert.Contains("enemyWindow/paramTexts/HitRate: 7\n", TitleTests.After(output, "show", 1));
		// Seven turns on, the lowered hit rate still holds.
		Assert.Contains("enemyWindow/paramTexts/HitRate: 7\n", TitleTests.After(output, "show", 2));
	}

	[Fact]
	public void BattleButtonAwayFromAChallengeEntryStartsNothingAndStaysUsable() {
		// Cleared at entry 12, which is not a challenge entry: the battle button must leave no
		// Battle scene and still be listed.
		string output = Run(Save(12, AllCharacterList.ROKURO, true, true), Continue, new[] { "press TrainingTab.Tapped 4", "wait 1",
			"press BattleMenu.ExecBattle", "wait 3", "show", "buttons" });
		Assert.DoesNotContain("Battle(Clone)", TitleTests.After(output, "show"));
		Assert.Contains("BattleMenu.ExecBattle", TitleTests.After(output, "buttons"));
	}

	[Fact]
	public void ChallengeChainWonMovesTheNextOpponentOn() {
		// Entry 29 with GORO next: the challenge runs as a chain of ZAKO fights ending with GORO.
		string dir = Save(29, AllCharacterList.GORO, true, true);
		string output = Run(dir, Continue, new[] { "press TrainingTab.Tapped 4", "wait 1", "press BattleMenu.ExecBattle", "wait 3",
			"press StoryManager.SetSkip", "wait 5", "show" }, Attack(4), new[] { "show", "press BattleResultWindow.Tapped", "wait 3",
			"press StoryManager.SetSkip", "wait 10", "show" });
		Assert.Contains("Enemy/ZAKO_", TitleTests.After(output, "show"));
		string result = TitleTests.After(output, "show", 1);
		Assert.Contains("items0/backs0: [Win]", result);
		Assert.Contains("items0/characterImage: [ZAKO_", result);
		// Each fight of the chain gets its own results row, items0 to items2, with GORO last.
		Assert.Contains("items1/backs0: [Win]", result);
		Assert.Contains("items2/characterImage: [GORO]", result);
		Assert.Contains("BattleResultWindow(Clone)/perfectWin: [perfectWin]", result);
		// After the clear, the next opponent shown in training is SABURO.
		Assert.Contains("Training(Clone)/dataWindow/bossImage: [SABURO]", TitleTests.After(output, "show", 2));
	}

	[Fact]
	public void LostChallengeIsRetriedWithTheHpBeforeItThenAbandoned() {
		// A weak player with 5 HP at entry 13, so the ROKURO challenge is lost.
		string dir = Save(13, AllCharacterList.ROKURO, true, false, 5);
		string output = Run(dir, LoseChallenge(), new[] { "show", "buttons",
			"press BattleManager.Retry", "wait 5", "show" }, Attack(8), new[] { "press BattleResultWindow.Tapped", "wait 3",
			"press BattleManager.GotoTitle", "wait 3", "show" });
		Assert.Contains("Battle(Clone)/gameOver: [gameOver]", TitleTests.After(output, "show"));
		// After a loss, exactly two buttons are listed: Retry, then GotoTitle.
		Assert.Equal("\nBattleManager.Retry\nBattleManager.GotoTitle\n", TitleTests.After(output, "buttons"));
		string retried = TitleTests.After(output, "show", 1);
		// The retry starts from the 5 HP saved before the challenge, not from what was left after
		// the loss.
		Assert.Contains("pcWindow/paramTexts/Hp: 5\n", retried);
		Assert.Contains("enemyWindow/characterImage: [ROKURO]", retried);
		Assert.DoesNotContain("gameOver", retried);
		Assert.Contains("TitleObject/title: [title]", TitleTests.After(output, "show", 2));
	}

	[Fact]
	public void NewGameAfterALostChallengePlaysTheOpening() {
		// Loses the challenge at entry 17 against SIRO, goes to the title and starts a new game.
		string dir = Save(17, AllCharacterList.SIRO, true, false, 5);
		string output = Run(dir, LoseChallenge(), new[] { "press BattleManager.GotoTitle", "wait 3", "tap", "wait 1",
			"press TitleObject.preExecNewGame", "wait 3", "show" });
		string opening = TitleTests.After(output, "show");
		Assert.Contains("storyObject(Clone)/serifLLs2/lineExL: 入門", opening);
		Assert.Contains("storyObject(Clone)/RMid/LASTBOSS(Clone): [LASTBOSS]", opening);
		// The new game starts with the opening story and shows no WareHouse objects from the
		// abandoned run.
		Assert.DoesNotContain("WareHouse", opening);
	}

	[Fact]
	public void WithNoAdTheRetryIsDisabled() {
		string dir = Save(13, AllCharacterList.ROKURO, true, false, 5);
		string output = HostRun.RunIsolated(dir, 1, HostRun.NoAds, LoseChallenge().Concat(new[] { "show", "buttons" }).ToArray());
		Assert.Contains("retryButtonText: 広告がないため、再挑戦できません。", TitleTests.After(output, "show"));
		// Without an ad, Retry is no longer listed; only GotoTitle remains.
		Assert.Equal("\nBattleManager.GotoTitle\n", TitleTests.After(output, "buttons"));
	}
}
