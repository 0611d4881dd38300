/*
 * Checks saving and loading in two ways. In-process, it points the static save paths at a fresh
 * folder and compares DataManager state flattened by Describe before and after a round trip, and
 * it reads GeneralData back from gen.dat. Through the host, WriteSlot prepares a slot with the
 * game's writer, LoadSlot's commands open it from the title, and the printed screens and files
 * written on quit are checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("InProcess")]
public class SaveTests {
	/// <summary>
	/// Flattens each character's level, main parameters, sub parameters and skills, with an empty
	/// skill slot shown as "-". It adds the player's exp, skills, story position, schedule and
	/// calendar, so any field lost on a round trip changes the string.
	/// </summary>
	static string Describe(DataManager dm) {
		ParamData p = dm.paramData;
		IEnumerable<string> chars = p.characterParamsList.Select(c => c.level + ":" + string.Join(",", c.mainParams.Select(m => m.num + "/" + m.tp))
			+ ":" + string.Join(",", c.subParams) + ":" + string.Join(",", c.skills.Select(s => s == null ? "-" : s.action + "/" + s.level)));
		return string.Join(";", chars) + "|" + p.exp + "|" + string.Join(",", p.skills.Select(s => s.action + "/" + s.level + "/" + s.tp))
			+ "|" + dm.storyData.storyFlagDataIndex + "/" + dm.storyData.storyIndex + "/" + dm.storyData.storyRunning
			+ "|" + string.Join(",", dm.trainingData.trainingSchedule) + "|" + dm.gameData.days + "/" + dm.gameData.weekDay + "/" + dm.gameData.nextBattle;
	}

	[Fact]
	public void SlotAndGeneralDataRoundTrip() {
		string dir = HostRun.NewDataDir();
		// All three static paths must point into the new folder before DataManager and GeneralData
		// touch any file.
		Application.persistentDataPath = dir;
		SaveDataBase.dataPath = dir + "/data";
		SaveDataBase.generalDataPath = dir + "/gen.dat";
		DataManager dm = DataManager.GetInstance();
		dm.paramData.characterParamsList = ParamMaker.GetAllCharacterParams();
		dm.paramData.exp = 123;
		dm.paramData.skills[2].level = 2;
		dm.paramData.skills[2].tp = 7;
		dm.storyData.storyFlagDataIndex = 5;
		dm.storyData.storyIndex = 3;
		dm.storyData.storyRunning = true;
		dm.trainingData.trainingSchedule = new List<TrainingMenu> { TrainingMenu.PushUp, TrainingMenu.Rest, TrainingMenu.Tec };
		dm.gameData.days = 200;
		dm.gameData.weekDay = WeekDay.Thu;
		dm.gameData.nextBattle = AllCharacterList.ZIRO;
		string saved = Describe(dm);
		dm.SaveData(2);
		// Only slot 2 was written, so slot 1 must report no data.
		Assert.True(DataManager.isData(2));
		Assert.False(DataManager.isData(1));
		// Replaces paramData with a fresh object so the comparison below can only pass if
		// LoadCurrentData restores it from the file.
		dm.paramData = new ParamData();
		dm.LoadCurrentData(2);
		Assert.Equal(saved, Describe(dm));

		GeneralData g = GeneralData.GetInstance();
		g.soundVolume = 0.2f;
		g.seVolume = 0.7f;
		g.storyTextWait = 0.1f;
		g.playedFirstHalf = true;
		GeneralData.WriteGeneralData();
		// Changed after writing, so the read must restore 0.2 from gen.dat. paidForLatterHalf was
		// never set and is expected to stay false.
		g.soundVolume = 1f;
		GeneralData.ReadGeneralData();
		GeneralData r = GeneralData.GetInstance();
		Assert.Equal(new object[] { 0.2f, 0.7f, 0.1f, true, false }, new object[] { r.soundVolume, r.seVolume, r.storyTextWait, r.playedFirstHalf, r.paidForLatterHalf });
	}

	/// <summary>A slot the game's own writer makes: a Monday of the first weeks, ZIRO next.</summary>
	static void WriteSlot(string dir, int slot, int days) {
		// The writer writes under this static path, so it is set for each call.
		SaveDataBase.dataPath = dir + "/data";
		SaveData save = new SaveData();
		save.paramData.characterParamsList = ParamMaker.GetAllCharacterParams();
		save.storyData.storyFlagDataIndex = 2;
		save.gameData.days = days;
		save.gameData.weekDay = WeekDay.Mon;
		save.gameData.nextBattle = AllCharacterList.ZIRO;
		SaveDataWriter.Write(save, slot);
	}

	static GeneralData ReadGeneral(string dir) {
		SaveDataBase.generalDataPath = dir + "/gen.dat";
		GeneralData.ReadGeneralData();
		return GeneralData.GetInstance();
	}

	static string LoadSlot(int k) {
		// In these tests the load window's entry k lists slot k+1: slot 2 appears as dataWindows1,
		// and slot 1 is opened by LoadSlot(0).
		return "tap\nwait 1\npress TitleObject.ShowLoadDataWindow\nwait 1\nshow\npress LoadDataButton.OnTap " + k + "\nwait 3";
	}

	[Fact]
	public void TitleListsAndLoadsASlotAndContinueResumesAfterQuit() {
		string dir = HostRun.NewDataDir();
		WriteSlot(dir, 2, 200);
		// After loading, the date-recovery window's ad is taken, which adds 30 days (200 to 230)
		// to what quit saves.
		string output = HostRun.Run(dir, 1, LoadSlot(1), "show", "press TrainingManager.RecoverDate", "wait 1", "press RecoverDateWindow.ShowAds", "wait 1");
		string list = TitleTests.After(output, "show");
		Assert.Contains("dataWindows1/daysText: 200", list);
		Assert.Contains("dataWindows1/weekIndicator: [Mon]", list);
		Assert.Contains("dataWindows1/bossImage: [ZIRO]", list);
		Assert.DoesNotContain("dataWindows0/", list);
		Assert.DoesNotContain("dataWindows2/", list);
		Assert.Contains("Training(Clone)/dataWindow/daysText: 200", TitleTests.After(output, "show", 1));
		// quit wrote slot 0 (30 days recovered); a new run continues there.
		output = HostRun.Run(dir, 2, "tap", "wait 1", "press TitleObject.ExecContinue", "wait 3", "show");
		Assert.Contains("Training(Clone)/dataWindow/daysText: 230", TitleTests.After(output, "show"));
	}

	[Fact]
	public void LoadAfterTheFirstHalfGoesThroughTheNotice() {
		string dir = HostRun.NewDataDir();
		WriteSlot(dir, 1, 200);
		GeneralData g = ReadGeneral(dir);
		g.soundVolume = 0.35f;
		g.seVolume = 1f;
		g.playedFirstHalf = true;
		GeneralData.WriteGeneralData();
		// With the first half played, tapping a slot brings up the notice, and Cancel returns to
		// the menu. Only a second tap followed by ExecLoadData loads the slot.
		string output = HostRun.Run(dir, 1, LoadSlot(0), "buttons", "press TitleObject.CanceledFromAttension", "buttons",
			"press LoadDataButton.OnTap 0", "press TitleObject.ExecLoadData", "wait 3", "show");
		string notice = TitleTests.After(output, "buttons");
		Assert.Contains("TitleObject.ExecLoadData\nTitleObject.CanceledFromAttension", notice);
		Assert.DoesNotContain("TitleObject.ExecNewGame", notice);
		// Cancelled: the menu is back, with the ticket (first half played, not paid).
		Assert.Contains("TitleObject.BuyTicket", TitleTests.After(output, "buttons", 1));
		Assert.Contains("Training(Clone)/dataWindow/daysText: 200", TitleTests.After(output, "show", 1));
		// Loading through the notice records in gen.dat that the latter half was played.
		Assert.True(ReadGeneral(dir).playedLatterHalf);
	}

	[Fact]
	public void SettingsAreKeptAcrossRuns() {
		string dir = HostRun.NewDataDir();
		WriteSlot(dir, 2, 200);
		// The text slider's 10 is stored as a story text wait of 0.1, as the check below expects,
		// while the volume sliders keep their values.
		string output = HostRun.Run(dir, 1, LoadSlot(1), "press TrainingManager.Config", "wait 1", "slide bgmSlider 0.8",
			"slide seSlider 0.3", "slide textSlider 10", "press ConfigWindow.Accept", "wait 1", "buttons");
		Assert.DoesNotContain("ConfigWindow.Accept", TitleTests.After(output, "buttons"));
		// A second run reads gen.dat and writes what it read back on quit.
		HostRun.Run(dir, 2, "wait 1");
		GeneralData g = ReadGeneral(dir);
		// Values are rounded to three places before comparing, because they are stored as floats.
		Assert.Equal(new[] { 0.8f, 0.3f, 0.1f }, new[] { g.soundVolume, g.seVolume, g.storyTextWait }.Select(v => (float)System.Math.Round(v, 3)));
	}

	[Fact]
	public void DaysRunOut() {
		string dir = HostRun.NewDataDir();
		WriteSlot(dir, 2, 0);
		// A slot with 0 days left ends in game over. Taking the ad gives 30 days; the second show
		// is the one checked, after the list shown by LoadSlot.
		string output = HostRun.Run(dir, 1, LoadSlot(1), "press TrainingGameover.ShowAds", "wait 2", "show");
		Assert.Contains("Training(Clone)/dataWindow/daysText: 30", TitleTests.After(output, "show", 1));
		// Going to the title instead leaves slot 0 saved with 0 days.
		output = HostRun.Run(dir, 1, LoadSlot(1), "press TrainingGameover.GotoTitle", "wait 2", "show");
		Assert.Contains("TitleObject/title: [title]", TitleTests.After(output, "show", 1));
		// Reading slot 0 in this process needs the static path pointed at the host's folder first.
		SaveDataBase.dataPath = dir + "/data";
		Assert.Equal(0, DataManager.GetInstance().GetLoadData(0).gameData.days);
	}
}
