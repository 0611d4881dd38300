using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using CharacterDefinition;
using Xunit;

public class SaveTests {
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
		Assert.True(DataManager.isData(2));
		Assert.False(DataManager.isData(1));
		dm.paramData = new ParamData();
		dm.LoadCurrentData(2);
		Assert.Equal(saved, Describe(dm));

		GeneralData g = GeneralData.GetInstance();
		g.soundVolume = 0.2f;
		g.seVolume = 0.7f;
		g.storyTextWait = 0.1f;
		g.playedFirstHalf = true;
		GeneralData.WriteGeneralData();
		g.soundVolume = 1f;
		GeneralData.ReadGeneralData();
		GeneralData r = GeneralData.GetInstance();
		Assert.Equal(new object[] { 0.2f, 0.7f, 0.1f, true, false }, new object[] { r.soundVolume, r.seVolume, r.storyTextWait, r.playedFirstHalf, r.paidForLatterHalf });
	}

	/// <summary>A slot the game's own writer makes: a Monday of the first weeks, ZIRO next.</summary>
	static void WriteSlot(string dir, int slot, int days) {
		SaveDataBase.dataPath = dir + "/data";
		SaveData save = new SaveData();
		save.paramData.characterParamsList = ParamMaker.GetAllCharacterParams();
		save.storyData.storyFlagDataIndex = 2;
		save.gameData.days = days;
		save.gameData.weekDay = WeekDay.Mon;
		save.gameData.nextBattle = AllCharacterList.ZIRO;
		SaveDataWriter.Write(save, slot);
	}

	[Fact]
	public void Explore() {
		string dir = HostRun.NewDataDir();
		WriteSlot(dir, 2, 0);
		string output = HostRun.Run(dir, 1, "tap", "wait 1", "press TitleObject.ShowLoadDataWindow", "press LoadDataButton.OnTap 1", "wait 3", "buttons", "show", "press TrainingGameover.ShowAds", "wait 2", "buttons", "show");
		System.IO.File.WriteAllText("/tmp/out-A.txt", output);
		WriteSlot(dir, 2, 0);
		output = HostRun.Run(dir, 1, "tap", "wait 1", "press TitleObject.ShowLoadDataWindow", "press LoadDataButton.OnTap 1", "wait 3", "press TrainingGameover.GotoTitle", "wait 2", "buttons", "show");
		System.IO.File.AppendAllText("/tmp/out-A.txt", output + System.IO.File.Exists(dir + "/data0.dat"));
	}
}
