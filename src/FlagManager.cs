/*
 * Tells whether a given story flag equals the current flag in the story data, which the
 * DataManager singleton provides afresh on each call through the properties.
 */
using UnityEngine;

public class FlagManager : MonoBehaviour {

    /// <summary>
    /// プロパティ
    /// </summary>
    private DataManager dataManager { get { return DataManager.GetInstance(); } }

    private GameData gameData { get { return dataManager.gameData; } }

    private StoryData storyData { get { return dataManager.storyData; } }

    // 現在のフラグと一致しているか確認
    public bool CheckStoryFlag(StoryFlag checkFlag)
    {
        if (checkFlag == storyData.GetCurrentStoryFlag())
        {
            return true;

        }
        return false;
    }
}
