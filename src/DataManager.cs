/*
 * Holds one shared set of game data (parameters, battle, game, story and training data, plus story
 * flags) and loads it from or saves it to numbered save slots. The instance is created when the
 * class is first used. `LoadCurrentData` swaps in the slot's objects, so holders that read through
 * `GetInstance` see the loaded data.
 */
using System.IO;
using UnityEngine;

public class DataManager {
	public ParamData paramData;
	public BattleData battleData;
	public GameData gameData;
	public StoryData storyData;
	public TrainingData trainingData;
	public StoryFlagData[] storyFlagDatas;
	DataManager() {
		this.paramData = new ParamData();
		this.battleData = new BattleData();
		this.gameData = new GameData();
		this.storyData = new StoryData();
		this.trainingData = new TrainingData();
		this.storyFlagDatas = StoryFlagDataReader.ReadData();
	}
	static DataManager instance = new DataManager();
	public static DataManager GetInstance() {
		if (instance == null) {
			instance = new DataManager();
			return instance;
		}
		return instance;
	}
	/// <summary>
	/// Story flag data is read only in the constructor and is not replaced by a load.
	/// </summary>
	public void LoadCurrentData(int dataNum) {
		SaveData saveData = SaveDataReader.Read(dataNum);
		this.paramData = saveData.paramData;
		this.battleData = saveData.battleData;
		this.gameData = saveData.gameData;
		this.storyData = saveData.storyData;
		this.trainingData = saveData.trainingData;
	}
	public SaveData GetLoadData(int dataNum) {
		return SaveDataReader.Read(dataNum);
	}
	/// <summary>
	/// The SaveData is built from this manager's current fields and then written to the numbered
	/// slot.
	/// </summary>
	public void SaveData(int dataNum) {
		SaveData saveData = new SaveData(this);
		SaveDataWriter.Write(saveData, dataNum);
	}
	public void SetCharacterParams(int characterNum, CharacterParams setParams) {
        paramData.characterParamsList[characterNum] = setParams;
    }
    /// <summary>
    /// A slot exists when its file, named from `dataPath` plus the slot number plus ".dat", is
    /// present.
    /// </summary>
    public static bool isData(int dataNum) {
        return File.Exists(SaveDataBase.dataPath + dataNum.ToString() + ".dat");
    }
}
