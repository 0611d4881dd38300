/*
 * Bundles the five saved data sections into one serializable object. The parameterless constructor
 * builds fresh defaults, while the DataManager constructor takes the manager's current sections
 * for saving.
 */
using System;

    [Serializable]
    public class SaveData {
        public ParamData paramData;
        public BattleData battleData;
        public GameData gameData;
        public StoryData storyData;
        public TrainingData trainingData;
        public SaveData() {
            this.paramData = new ParamData();
            this.battleData = new BattleData();
            this.gameData = new GameData();
            this.storyData = new StoryData();
            this.trainingData = new TrainingData();
        }
        public SaveData(DataManager dataManager) {
            this.paramData = dataManager.paramData;
            this.battleData = dataManager.battleData;
            this.gameData = dataManager.gameData;
            this.storyData = dataManager.storyData;
            this.trainingData = dataManager.trainingData;
        }
    }
