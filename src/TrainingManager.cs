/*
 * Prepares the training screen each time training starts and launches the day-by-day run in
 * TrainingExecuter. Setup sets images and buttons, may replace the saved schedule with a fixed one
 * at certain story points, and checks for game over. It then either resumes a non-empty schedule
 * at once or opens the scheduling UI. It also works out per-day HP and EXP costs, which
 * TrainingExecuter uses when a day runs and the SetTmp methods use to preview a planned schedule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingManager : MonoBehaviour
{
    [SerializeField]
    public TrainingScheduler trainingScheduler;

    [SerializeField]
    public Image backgroundImage;

    [SerializeField]
    public Image heroinImage;

    [SerializeField]
    public TrainingGameover gameOver;

    [SerializeField]
    public RecoverDateWindow recoverDateWindow;

    [SerializeField]
    public Button recoverDateButton;

    [SerializeField]
    public DataWindow dataWindow;

    [SerializeField]
    public Button configButton;

    [SerializeField]
    public Button recoveryDateButton;

    private MenuManager menuManager;

    private TipsManager tipsManager;

    private StatusWindowManager statusWindowManager;

    private TrainingExecuter trainingExecuter;

    /// <summary>
    /// Cost scales: a trained item costs (level + 2) * 1.5 HP and (level + 1) * 2.5 EXP, while Rest
    /// or Down returns 35% of max HP as a negative cost.
    /// </summary>
    private static float downHpRate = 1.5f;

    private static float recoverHpRate = 0.35f;

    private static float downExpRate = 2.5f;

    private DataManager dataManager {
        get {
            return DataManager.GetInstance();
        }
    }

    private ParamData paramData
    {
        get
        {
            return dataManager.paramData;
        }
    }

    private CharacterParams pcParams
    {
        get
        {
            return paramData.pcParams;
        }
        set
        {
            paramData.pcParams = value;
        }
    }

    private GameData gameData
    {
        get
        {
            return dataManager.gameData;
        }
    }

    private StoryData storyData
    {
        get
        {
            return dataManager.storyData;
        }
    }

    private TrainingData trainingData
    {
        get
        {
            return dataManager.trainingData;
        }
    }

    private BattleData battleData
    {
        get
        {
            return dataManager.battleData;
        }
    }

    private List<TrainingMenu> schedule
    {
        get
        {
            return trainingData.trainingSchedule;
        }
        set
        {
            trainingData.trainingSchedule = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        tipsManager = GameObject.FindObjectOfType(typeof(TipsManager)) as TipsManager;
        statusWindowManager = GameObject.FindObjectOfType(typeof(StatusWindowManager)) as StatusWindowManager;
        trainingExecuter = GameObject.FindObjectOfType(typeof(TrainingExecuter)) as TrainingExecuter;
        menuManager = GameObject.FindObjectOfType(typeof(MenuManager)) as MenuManager;
    }

    public void StartTraining()
    {
        dataWindow.SetCurrentData();
        StartCoroutine(RunSetupTraining());

    }

    /// <summary>
    /// The game-over wait here matches the one in TrainingExecuter. After days are granted, the
    /// data window is refreshed before setup finishes.
    /// </summary>
    IEnumerator RunSetupTraining()
    {
        //画面のセットアップ
        SetupTraining();

        SetRecoverDateButtonActive();

        if (gameData.days <= 0)
        {
            GameManager gameManager = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;
            GameObject generalCanvas = gameManager.getGeneralCanvas();
            TrainingGameover gameOverInstance = Instantiate(gameOver, generalCanvas.gameObject.transform, false);
            SoundManager.instance.PlaySE(SeBattleList.Agree);

            yield return new WaitUntil(() =>
            {
                return gameOverInstance.selected;      //selectedがtrueになるまで待機
            });
            if (!gameOverInstance.shownAds)
            {
                StartCoroutine(gameManager.Title(true));
                Destroy(gameOverInstance.gameObject);
                yield break;
            }
            else
            {
                Destroy(gameOverInstance.gameObject);
            }
            dataWindow.SetCurrentData();
        }

        EndSetup();
    }

    /// <summary>
    /// At certain story points, some combined with the weekday, the saved schedule is overwritten
    /// with a fixed list that EndSetup then runs without player input. At m7 on Saturday a special
    /// story starts instead and this method returns early, but the calling coroutine still goes on
    /// to EndSetup.
    /// </summary>
    public void SetupTraining()
    {
        //各ステータスのウィンドウを初期化
        statusWindowManager = GameObject.FindObjectOfType(typeof(StatusWindowManager)) as StatusWindowManager;
        statusWindowManager.SetTrainingWindows();

        SetBackgroundImage();
        SetHeroinImage();

        configButton.gameObject.SetActive(true);
        recoverDateButton.gameObject.SetActive(true);

        if (storyData.storyFlagDataIndex == (int)StoryFlagDataIndex.m1)
        {
            schedule = new List<TrainingMenu>();
            schedule.Add(TrainingMenu.Rest);
            schedule.Add(TrainingMenu.Rest);
            schedule.Add(TrainingMenu.Rest);
            schedule.Add(TrainingMenu.Tough);
            schedule.Add(TrainingMenu.Tough);
        }
        else if ((storyData.storyFlagDataIndex == (int)StoryFlagDataIndex.m5)　
            || (storyData.storyFlagDataIndex == (int)StoryFlagDataIndex.m6 && gameData.weekDay == WeekDay.Sun ))
        {
            schedule = new List<TrainingMenu>();
            schedule.Add(TrainingMenu.Rest);
        }
        else if ((storyData.storyFlagDataIndex == (int)StoryFlagDataIndex.m6) && (gameData.weekDay == WeekDay.Mon ))
        {
            schedule = new List<TrainingMenu>();
            schedule.Add(TrainingMenu.Tough);
            schedule.Add(TrainingMenu.Tough);
            schedule.Add(TrainingMenu.Rest);
            schedule.Add(TrainingMenu.Tough);
            schedule.Add(TrainingMenu.Rest);

        } else if (storyData.storyFlagDataIndex == (int)StoryFlagDataIndex.m7 && gameData.weekDay == WeekDay.Sat )
        {
            GameManager gameManager = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;
            StartCoroutine(gameManager.EnumStory(false,true,BattleType.Special, "scene_1_5", 0, null));
            return;

        } else if (storyData.storyFlagDataIndex == (int)StoryFlagDataIndex.m8 && gameData.weekDay == WeekDay.Sun)
        {
            schedule = new List<TrainingMenu>();
            schedule.Add(TrainingMenu.Rest);
        }
    }

    private void SetRecoverDateButtonActive()
    {
        AdsManager adsManager = GameObject.FindObjectOfType(typeof(AdsManager)) as AdsManager;
        
        // Set to interactable on every call, so a button disabled earlier becomes usable again
        // once an ad is ready.
        recoverDateButton.interactable = true;
        if ( !adsManager.isAdsReady())
        {
            recoverDateButton.interactable = false;
        }
    }

    /// <summary>
    /// A non-empty saved schedule is loaded back into the scheduler and run immediately. Otherwise
    /// the scheduler is cleared and the player is asked to plan, except on a weekend while down,
    /// when a single Down day runs instead.
    /// </summary>
    private void EndSetup()
    {
        if (schedule.Count > 0)
        {
            trainingScheduler.SetContinueTrainingMenu(schedule);
            ExecTraining();
        }
        else
        {
            tipsManager.SetTipsVisible(storyData.IsHeroin());
            trainingExecuter.hideIndicator();
            trainingScheduler.Clear();
            if (ExecDownningWeekEnd())
            {
                return;
            }
            // The schedule window is opened only on weekdays.
            if (!Common.IsWeekEnd())
            {
                trainingScheduler.SetWindowVisible(true);
            }
            menuManager.InitStartTraining();
            tipsManager.ShowTrainingTips();
        }
    }

    private void SetBackgroundImage()
    {
        BackGroundSprites backgrounds = GameObject.FindObjectOfType(typeof(BackGroundSprites)) as BackGroundSprites;

        StoryFlagDataIndex dataIndex = storyData.GetStoryFlagDataIndex();

        // Checked before the m38 test, so indices from m60 to m61 get the mountain background even
        // if they would also satisfy that later test.
        if ((int)StoryFlagDataIndex.m60 <= (int)dataIndex && (int)dataIndex <= (int)StoryFlagDataIndex.m61)
        {
            backgroundImage.sprite = backgrounds.GetBackgroundSprite(BackGroundSprites.BackGrounds.Mountain);
            return;
        }

        if ((int)StoryFlagDataIndex.m38 <= (int)dataIndex)
        {
            backgroundImage.sprite = backgrounds.GetBackgroundSprite(BackGroundSprites.BackGrounds.Park);
            return;
        }
        backgroundImage.sprite = backgrounds.GetBackgroundSprite(BackGroundSprites.BackGrounds.Doujyou);

    }

    /// <summary>
    /// Hides the partner image from story index m38 on, the same cut-off HeroinVisible uses in
    /// TrainingExecuter.
    /// </summary>
    private void SetHeroinImage()
    {
        if ((int)StoryFlagDataIndex.m38 <= (int)storyData.GetStoryFlagDataIndex())
        {
            heroinImage.gameObject.SetActive(false);
            return;
        }
        heroinImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns true only on a weekend with downFlag set, after queuing a single Down day and
    /// starting it, so EndSetup skips the planning UI.
    /// </summary>
    private bool ExecDownningWeekEnd()
    {
        if ( !Common.IsWeekEnd())
        {
            return false;
        }
        if ( ! gameData.downFlag)
        {
            return false;
        }

        trainingScheduler.Add(TrainingMenu.Down);
        ExecTraining();
        return true;
    }


    public void ExecTrainingFromSetWindow()
    {
        if (!IsScheduleFilled())
        {
            return;
        }

        ExecTraining();
    }

    private bool IsScheduleFilled()
    {
        //スケジュール埋まったかどうか
        if (trainingScheduler.IsScheduleFilled())
        {
            return true;
        }
        // An unfilled schedule shows a tip and blocks execution.
        tipsManager.SetTips(TrainingTipsExt.GetTips(TrainingTips.NotScheduleFull), false);
        return false;
    }

    /// <summary>
    /// Config and add-days buttons stay hidden for the whole run; SetupTraining shows them again
    /// the next time setup runs.
    /// </summary>
    public void ExecTraining()
    {
        configButton.gameObject.SetActive(false);
        recoverDateButton.gameObject.SetActive(false);

        tipsManager.HideText();
        menuManager.HideExecTraining();

        //週末訓練だった場合はウィンドウセットをしない
        if (Common.IsWeekEnd())
        {
            StartCoroutine(trainingExecuter.EnumExecTraining());
            return;
        }

        trainingScheduler.ResetAllIcons();

        //スケジュールを確定したので、スケジュールウィンドウをSetWindowの中よりこちらに移動した
        trainingScheduler.SetWindowVisible(false);
        statusWindowManager.Reset();
        StartCoroutine(trainingExecuter.EnumExecTraining());
    }

    /// <summary>
    /// Example: a parameter at num 3 costs (3 + 2) * 1.5 = 7.5, truncated to 7 HP. Rest or Down
    /// with max HP 100 returns -35. Menus in none of the three groups cost 0.
    /// </summary>
    public int GetDownHp(TrainingMenu menu)
    {
        int downHp = 0;
        if (menu.IsParamMenu())
        {
            Param trainingParam = paramData.GetPcMainParam(menu.GetMainParam());
            return (int)((trainingParam.num + 2) * downHpRate);
        }
        else if (menu.IsSkillMenu())
        {
            Skill trainingSkill = paramData.GetPcSkill(menu);
            return (int)((trainingSkill.level + 2) * downHpRate);
        }
        else if (menu.IsRestOrDown())
        {
            int maxHp = pcParams.GetSubParamNum(SubParam.MaxHp);
            downHp = (int)(-maxHp * recoverHpRate);
        }
        return downHp;
    }

    /// <summary>
    /// Example: num 3 costs (3 + 1) * 2.5 = 10 EXP, and skill level 2 costs 7.5, truncated to 7.
    /// Rest and Down cost nothing.
    /// </summary>
    public int GetDownExp(TrainingMenu menu)
    {
        if (menu.IsParamMenu())
        {
            Param trainingParam = paramData.GetPcMainParam(menu);
            return (int)((trainingParam.num + 1) * downExpRate);
        }
        else if (menu.IsSkillMenu())
        {
            Skill trainingSkill = paramData.GetPcSkill(menu);
            return (int)((trainingSkill.level + 1) * downExpRate);
        }
        return 0;
    }

    public void SetMode(TrainingMode mode)
    {
        menuManager.SetMenuMode(mode);
        tipsManager.SetTipsOnce(mode.GetTips());
    }

    /// <summary>
    /// Previews HP after the whole planned schedule. The upper cap is applied after every day, so
    /// rest cannot bank HP above max, but the zero floor is applied only at the end. Example with
    /// HP 90 of 100: Rest gives 100 (capped), then training at num 3 gives 93.
    /// </summary>
    public void SetTmpHp()
    {
        int tmpHp = pcParams.GetSubParamNum(SubParam.Hp);
        int maxHp = pcParams.GetSubParamNum(SubParam.MaxHp);

        for (int i = 0; i < schedule.Count; i++)
        {
            tmpHp = tmpHp - GetDownHp(schedule[i]);
            if (tmpHp >= maxHp)
            {
                tmpHp = maxHp;
            }
        }
        if (tmpHp <= 0)
        {
            tmpHp = 0;
        }
        if (tmpHp >= maxHp)
        {
            tmpHp = maxHp;
        }
        float hpRate = ((float)tmpHp / (float)maxHp);
        statusWindowManager.SetPcHp(tmpHp, hpRate);
        // A preview that reaches 0 warns the player through a tip.
        if (tmpHp == 0)
        {
            tipsManager.SetTips(TrainingTips.ScheduleHpZero, true);
        }
    }

    /// <summary>
    /// Previews EXP after the planned schedule. If the total would go below 0, the gauge is left
    /// untouched and false is returned; otherwise the gauge is updated and true is returned.
    /// </summary>
    public bool SetTmpExp()
    {
        int tmpExp = paramData.exp;
        int maxExp = pcParams.GetMaxExp();

        for (int i = 0; i < schedule.Count; i++)
        {
            tmpExp = tmpExp - GetDownExp(schedule[i]);
        }
        if (tmpExp < 0)
        {
            return false;
        }

        statusWindowManager.SetPcExp(tmpExp, ((float)tmpExp / (float)maxExp));
        return true;
    }

    public void RecoverDate()
    {
        StartCoroutine(RunRecoverDate());
    }

    /// <summary>
    /// Blocks on the add-days window, then refreshes the data window and the player's EXP gauge.
    /// </summary>
    IEnumerator RunRecoverDate()
    {

        GameManager gameManager = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;
        GameObject generalCanvas = gameManager.getGeneralCanvas();
        RecoverDateWindow window = Instantiate(recoverDateWindow, generalCanvas.gameObject.transform, false);

        yield return new WaitUntil(() =>
        {
            return window.selected;      //selectedがtrueになるまで待機
        });
        Destroy(window.gameObject);
        dataWindow.SetCurrentData();
        statusWindowManager.GetWindow(TargetCharacters.Player).ResetExpGuage();
        yield break;
    }

    public void Config()
    {
        ConfigManager.instance.Config();
    }
}
