/*
 * Plays out a queued training schedule one in-game day at a time as a coroutine, reading and
 * writing the shared save data reached through DataManager. Each pass picks the day's menu and
 * charges its HP and EXP cost up front. It then starts the matching animations, waits, rolls
 * training points and shows the gain on the indicator. Next it advances the weekday, spends one
 * day and drops the schedule's head. Finally it hands off to a story scene, finishes the schedule,
 * or loops again. Running out of days opens a game-over dialog that either returns to the title or
 * grants more days and continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingExecuter : MonoBehaviour
{
    [SerializeField]
    public TrainingScheduler trainingScheduler;

    [SerializeField]
    private Image playerImage;

    [SerializeField]
    private Image heroinImage;

    [SerializeField]
    private TrainingIndicator indicator;

    [SerializeField]
    private StatusWindow pcStatusWindow;

    [SerializeField]
    private DataWindow dataWindow;

    [SerializeField]
    private TrainingGameover gameOver;

    private GameManager gameManager;

    private TrainingManager trainingManager;

    private EffectController effectController;

    private Animator playerAnimator;

    private Animator heroinAnimator;

    private StatusWindowManager statusWindowManager;

    /// <summary>
    /// Seconds between starting the day's animation and rolling training points; WaitAddTp is the
    /// pause after the gain is shown, before the day advances.
    /// </summary>
    private static float WaitTraining = 0.7f;

    private static float WaitAddTp = 0.7f;

    /// <summary>
    /// Per-level growth of the training point multiplier in AddTp: a level 1 item gains at 1.0x and
    /// each further level adds 0.11x.
    /// </summary>
    private static float TpRateBase = 0.11f;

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

    private List<TrainingMenu> schedule
    {
        get
        {
            return trainingData.trainingSchedule;
        }
    }

    private WeekDay weekDay
    {
        get
        {
            return gameData.weekDay;
        }
        set
        {
            gameData.weekDay = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // EnumExecTraining and its helpers use these references, so they have to be resolved
        // before a schedule runs.
        gameManager = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;
        trainingManager = GameObject.FindObjectOfType(typeof(TrainingManager)) as TrainingManager;
        effectController = GameObject.FindObjectOfType(typeof(EffectController)) as EffectController;
        statusWindowManager = GameObject.FindObjectOfType(typeof(StatusWindowManager)) as StatusWindowManager;
        playerAnimator = playerImage.GetComponent<Animator>();
        heroinAnimator = heroinImage.GetComponent<Animator>();
    }

    public void hideIndicator()
    {
        indicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each loop iteration is one day. The coroutine exits only through the return-to-title choice,
    /// a story hand-off or an empty scheduler.
    /// </summary>
    public IEnumerator EnumExecTraining()
    {
        indicator.gameObject.SetActive(true);
        while (true)
        {
            // With no days left, a game-over dialog blocks the loop until the player picks an
            // option. Watching an ad adds days inside that dialog, so the same iteration then goes
            // on to train.
            if ( gameData.days <= 0)
            {
                GameObject generalCanvas = gameManager.getGeneralCanvas();
                TrainingGameover gameOverInstance = Instantiate(gameOver, generalCanvas.gameObject.transform, false);
                SoundManager.instance.PlaySE(SeBattleList.Agree);

                yield return new WaitUntil(() =>
                {
                    return gameOverInstance.selected;      //selectedがtrueになるまで待機
                });

                // shownAds still false means the player chose the title button, so the remaining
                // schedule is abandoned here.
                if ( !gameOverInstance.shownAds )
                {
                    StartCoroutine(gameManager.Title(true));
                    Destroy(gameOverInstance.gameObject);
                    yield break;
                } else
                {
                    Destroy(gameOverInstance.gameObject);
                }
            }
            // The executed menu can differ from the scheduled one: downFlag forces Down, and an
            // unusable skill becomes Rest.
            TrainingMenu menu = GetExecMenu();
            dataWindow.SetCurrentData();
            SetHeroinVisible(menu);

            //実行前にHP表示を減らしておく
            int downHp = trainingManager.GetDownHp(menu);
            // Both costs are read before AddTp runs, so a level-up today does not change today's
            // cost.
            int downExp = trainingManager.GetDownExp(menu);
            IndicatorValue indicatorValue = ExecMenu(menu);

            // The indicator first shows the values from before today's gain; SetValue after the
            // wait replaces them.
            indicator.SetMenu(menu, indicatorValue);
            // GetDownHp returns a negative amount for Rest and Down, so on those days a negative
            // cost is passed to SubHp.
            SubHp(downHp);
            SubExp(downExp);

            yield return new WaitForSeconds(WaitTraining);

            IndicatorValue addedValue = AddTp(menu, indicatorValue);
            indicator.SetValue(addedValue);
            statusWindowManager.ResetPcWindow();
            if ( ( menu == TrainingMenu.Rest ) || ( menu == TrainingMenu.Down ))
            {
                SoundManager.instance.PlaySE(SeBattleList.HpRecover);
            } else
            {
                SoundManager.instance.PlaySE(SeBattleList.Attack1);
                SoundManager.instance.PlaySE(SeBattleList.Attack2);
            }

            yield return new WaitForSeconds(WaitAddTp);

            // The calendar moves only after the day's effects have been shown, and this is where
            // the remaining day count drops by one.
            CountUpDate();

            // Removed before IsEndSchedule, which counts what trainingScheduler still holds, so
            // finishing the last queued day ends the loop.
            trainingScheduler.RemoveTopSchedule();
            bool execStory = CheckStoryFlag(menu);
            if (execStory)
            {
                // An empty remaining schedule is passed to the story as null rather than as an
                // empty list.
                if (this.schedule.Count == 0)
                {
                    gameManager.Story(false, true, BattleType.None, 0, null);
                } else
                {
                    gameManager.Story(false, true, BattleType.None, 0, this.schedule);
                }
                yield break;
            }

            if (IsEndSchedule())
            {
                EndSchedule();
                yield break;
            }
        }
    }

    /// <summary>
    /// Down is forced while downFlag is set, whatever the schedule says. A skill menu runs only if
    /// its level is below 3 and the matching main parameter meets the skill's requirement;
    /// otherwise the day becomes Rest. Example: a skill needing 5 with the parameter at 4 gives
    /// Rest.
    /// </summary>
    private TrainingMenu GetExecMenu()
    {
        if (gameData.downFlag)
        {
            return TrainingMenu.Down;
        }

        TrainingMenu menu = schedule[0];
        if (!menu.IsSkillMenu())
        {
            //スキル以外のメニューであれば無条件で実行
            return menu;
        }

        //スキルを実行したい時
        Skill skill = paramData.GetPcSkill(menu);
        if (skill.level >= 3)
        {
            return TrainingMenu.Rest;
        }

        //必要なパラメータを算出
        int requireParamNum = skill.GetRequireParamNum();

        //必要な訓練項目以上持っているか確認
        MainParam mainParam = skill.param;
        int pcParamNum = pcParams.GetMainParamNum(mainParam);

        if (pcParamNum < requireParamNum)
        {
            //訓練できなければ休憩
            return TrainingMenu.Rest;
        }
        return schedule[0];
    }

    /// <summary>
    /// Requests a story when the current story flag waits for a rest day and today was Rest or
    /// Down. It also does so when the flag waits for a training day and today was any other real
    /// menu.
    /// </summary>
    private bool CheckStoryFlag(TrainingMenu menu)
    {
        if (menu == TrainingMenu.Rest || menu == TrainingMenu.Down)
        {
            if (storyData.GetCurrentStoryFlag() == StoryFlag.Rest)
            {
                return true;
            }
        }

        if (IsTraining(menu))
        {
            if (storyData.GetCurrentStoryFlag() == StoryFlag.Training)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsTraining(TrainingMenu menu)
    {
        // None, Down and Rest are the non-training menus; every other menu counts as training.
        return (menu != TrainingMenu.None && menu != TrainingMenu.Down && menu != TrainingMenu.Rest);
    }

    /// <summary>
    /// Before story index m38 the partner image is shown on training and Down days and hidden on
    /// Rest. From m38 on this method always hides it.
    /// </summary>
    private void SetHeroinVisible(TrainingMenu menu)
    {
        if (!HeroinVisible())
        {
            heroinImage.gameObject.SetActive(false);
            return;
        }

        heroinImage.gameObject.SetActive((menu == TrainingMenu.Rest) ? false : true);
    }

    /// <summary>
    /// Sun wraps to enum index 0 and every other day moves to the next index. days drops by one
    /// each call, so reaching 0 triggers the game-over check on the next loop pass.
    /// </summary>
    private void CountUpDate()
    {
        int dayIndex = (int)weekDay;
        dayIndex = (weekDay == WeekDay.Sun) ? 0 : dayIndex + 1;
        weekDay = (WeekDay)dayIndex;
        gameData.days = gameData.days - 1;
        gameData.weekDay = (WeekDay)dayIndex;
    }

    /// <summary>
    /// Returns the gauge values as they stand before today's gain; Rest and Down return all zeros.
    /// </summary>
    private IndicatorValue ExecMenu(TrainingMenu menu)
    {
        if (menu.IsParamMenu())
        {
            return ParamTraining(menu);
        }
        else if (menu.IsSkillMenu())
        {
            return SkillTraining(menu);
        }
        else if (menu.IsDown())
        {
            return Down(menu);
        }
        else
        {
            return Rest();
        }
    }

    private IndicatorValue ParamTraining(TrainingMenu menu)
    {
        // The level shown is the parameter's num, the same value GetDownHp and GetDownExp scale
        // their costs by.
        Param trainingParam = paramData.GetPcMainParam(menu.GetMainParam());
        int tp = trainingParam.tp;
        int requireTp = trainingParam.GetRequireTp();
        int num = trainingParam.num;
        IndicatorValue value = new IndicatorValue(tp, requireTp, num);

        if (menu == TrainingMenu.PushUp)
        {
            // Layer -1 with normalized time 0 restarts the named state from its beginning even if
            // it is already playing.
            playerAnimator.Play("PushUp", -1, 0f);
            if (HeroinVisible() )
            {
                heroinAnimator.Play("Shinai", -1, 0f);
            }
        }
        else if (menu == TrainingMenu.Tec)
        {
            playerAnimator.Play("Shadow", -1, 0f);
            if (HeroinVisible())
            {
                heroinAnimator.Play("Shadow", -1, 0f);
            }
        }
        else if (menu == TrainingMenu.Speed)
        {
            playerAnimator.Play("Nawatobi", -1, 0f);
            if (HeroinVisible())
            {
                heroinAnimator.Play("Shinai", -1, 0f);
            }
        }
        else if (menu == TrainingMenu.Tough)
        {
            playerAnimator.Play("Running", -1, 0f);
            if (HeroinVisible())
            {
                heroinAnimator.Play("Running", -1, 0f);
            }
        }
        else if (menu == TrainingMenu.Mental)
        {
            playerAnimator.Play("Zazen", -1, 0f);
            if (HeroinVisible())
            {
                heroinAnimator.Play("Zazen", -1, 0f);
            }
        }
        return value;
    }

    private IndicatorValue SkillTraining(TrainingMenu menu)
    {
        Skill trainingSkill = paramData.GetPcSkill(menu);
        int tp = trainingSkill.tp;
        int requireTp = trainingSkill.GetRequireTp();
        int num = trainingSkill.level;
        IndicatorValue value = new IndicatorValue(tp, requireTp, num);

        playerAnimator.Play("Skill", -1, 0f);
        if (HeroinVisible())
        {
            heroinAnimator.Play("Shinai", -1, 0f);
        }
        return value;
    }

    private IndicatorValue Rest()
    {
        playerAnimator.Play("Rest", -1, 0f);

        //何も訓練しないから0を返して終わり
        return new IndicatorValue(0, 0, 0);
    }

    private IndicatorValue Down(TrainingMenu menu)
    {
        playerAnimator.Play("Down", -1, 0f);

        if (HeroinVisible())
        {
            heroinAnimator.Play("Care", -1, 0f);
        }

        //何も訓練しないから0を返して終わり
        return new IndicatorValue(0, 0, 0);
    }

    /// <summary>
    /// The multiplier is 1 + TpRateBase * (level - 1), applied to Judge.JudgeTp(10) and truncated
    /// to an int. Example: if that returns 10 at level 4, 10 * 1.33 gives 13 points; at level 1 the
    /// multiplier is exactly 1.
    /// </summary>
    private IndicatorValue AddTp(TrainingMenu menu, IndicatorValue value)
    {
        IndicatorValue addedValue = new IndicatorValue(value.tp, value.requireTp, value.level);

        float judgeTp = Judge.JudgeTp(10);
        float rateLv = value.level * TpRateBase - TpRateBase + 1;
        int gainTp = (int)(judgeTp * rateLv);

        addedValue.tp += gainTp;
        // paramData.AddTp stores the gain and reports whether it caused a level-up; the returned
        // IndicatorValue only mirrors that for display.
        bool lvUp = paramData.AddTp(menu, gainTp);

        if (lvUp)
        {
            addedValue.level += 1;
            // After a level-up the gauge is shown starting again from 0 at the new level, not with
            // any leftover points.
            addedValue.tp = 0;
            effectController.PlayTrainingEffect(BattleEffect.LevleUp);
            SoundManager.instance.PlaySE(SeBattleList.DamageAttackFin);
        }
        return addedValue;
    }

    private bool IsEndSchedule()
    {
        if (trainingScheduler.Count() == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restores the idle screen: hides the indicator, shows the partner image and resets
    /// animations. It then restarts training setup through GameManager.
    /// </summary>
    private void EndSchedule()
    {
        indicator.gameObject.SetActive(false);
        heroinImage.gameObject.SetActive(true);

        playerAnimator.Play("Default", -1, 0f);
        if (HeroinVisible())
        {
            heroinAnimator.Play("Default", -1, 0f);
        }

        dataWindow.Init();
        StartCoroutine(gameManager.Training(true));
    }

    private bool HeroinVisible()
    {
        // True while the story flag index is still before m38; SetHeroinImage in TrainingManager
        // hides the image from the same cut-off.
        return (int)StoryFlagDataIndex.m38 > (int)storyData.GetStoryFlagDataIndex();
    }

    private void AddHp(int addHp)
    {
        int changedHp = pcParams.AddHp(addHp);
        UpdateHp(changedHp);
    }

    private void SubHp(int downHp)
    {
        int changedHp = pcParams.SubHp(downHp);
        UpdateHp(changedHp);
    }

    /// <summary>
    /// An HP of 0 sets downFlag and reaching maxHp clears it, while values in between leave it
    /// unchanged, so a downed character stays down until fully recovered. Example with maxHp 100: 0
    /// sets it, 60 keeps it, 100 clears it.
    /// </summary>
    private void UpdateHp(int changedHp)
    {
        int maxHp = pcParams.GetSubParamNum(SubParam.MaxHp);

        if (changedHp == 0)
        {
            gameData.downFlag = true;
        }

        if (maxHp <= changedHp)
        {
            gameData.downFlag = false;
        }
        float hpRate = ((float)changedHp / (float)maxHp);
        statusWindowManager.SetPcHp(changedHp, hpRate);
    }

    /// <summary>
    /// AddExp receives the cost negated and returns the new EXP total used for the gauge.
    /// </summary>
    private void SubExp(int downExp)
    {
        int changedExp = paramData.AddExp(-downExp);
        int maxExp = pcParams.GetMaxExp();
        statusWindowManager.SetPcExp(changedExp, ((float)changedExp / (float)maxExp));
    }
}
