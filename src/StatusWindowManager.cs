/*
 * Coordinates the player and enemy status windows, held in an array indexed by TargetCharacters.
 * The battle setup shows both windows with the player's SP gauge and no exp. The training setup
 * shows only the player with the exp gauge and no SP. Both setups refill the player window from
 * the global ParamData.
 */
using UnityEngine;

public class StatusWindowManager : MonoBehaviour {

    [SerializeField]
    private StatusWindow[] statusWindows;

    private StatusWindow pcWindow
    {
        get { return statusWindows[(int)TargetCharacters.PLAYER]; }
    }

    private StatusWindow enemyWindow
    {
        get { return statusWindows[(int)TargetCharacters.ENEMY]; }
    }

    /// <summary>
    /// プロパティ
    /// </summary>
    private DataManager dataManager { get { return DataManager.GetInstance(); } }

    private ParamData paramData { get { return dataManager.paramData; } }
	
	// Use this for initialization
	void Start () {
	
	}
    
    public StatusWindow GetWindow( TargetCharacters target )
    {
        return statusWindows[(int)target];
    }

    public void SetBattleWindows()
    {
        pcWindow.gameObject.SetActive(true);
        enemyWindow.gameObject.SetActive(true);
        // The enemy window is shown here but not refilled; SetEnemyWindow gives it its params and
        // portrait.
        pcWindow.Reset(paramData.pcParams);
        pcWindow.SetBackGround(StatusWindowType.Battle);
        pcWindow.SetActiveExp(false);
        pcWindow.SetActiveSp(true);
    }

    // 自室のウィンドウ設定
    public void SetTrainingWindows()
    {
        enemyWindow.gameObject.SetActive(false);
        pcWindow.gameObject.SetActive(true);
        pcWindow.Reset(paramData.pcParams);
        pcWindow.SetBackGround(StatusWindowType.Training);
        pcWindow.SetActiveSp(false);
        pcWindow.SetActiveExp(true);
        // Called after SetActiveExp(true); ResetExpGuage also activates the gauge itself and fills
        // it from ParamData.
        pcWindow.ResetExpGuage();
    }

    public void Reset()
    {
        pcWindow.Reset(paramData.pcParams);
        // Both windows get the player's params here, so enemy values come only from SetEnemyWindow
        // or ResetTargetWindow.
        enemyWindow.Reset(paramData.pcParams);
    }

    public void ResetTargetWindow(TargetCharacters target, CharacterParams param)
    {
        var window = GetWindow(target);
        window.Reset(param);
    }

    public void SetEnemyWindow(CharacterParams param, AllCharacterList character) 
    {
        enemyWindow.Reset(param);
        enemyWindow.SetCharacter(character);
    }

    public void SetPcHp(int value, float widthRate)
    {
        pcWindow.ChangeHp(value, widthRate);
    }

    public void SetPcExp(int value, float widthRate)
    {
        pcWindow.ChangeExp(value, widthRate);
    }

    public void SetWindowVisible(bool flag)
    {
        pcWindow.gameObject.SetActive(flag);
        enemyWindow.gameObject.SetActive(flag);
    }

    public void ResetPcWindow()
    {
        pcWindow.Reset(paramData.pcParams);
    }
}
