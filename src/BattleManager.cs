/*
 * Runs one battle scene from setup to aftermath as a chain of coroutines: RunBattle starts the
 * battle, loops turns until a finish condition is met, then settles results and hands control back
 * to GameManager. Persistent state lives in DataManager's battle, param, game and story data, read
 * through properties on each use. Scene helpers are found once in Start, which must run before
 * RunBattle. Each turn both sides pick actions, MakeActionList orders them by a speed derived from
 * Judge.JudgeDefault, and ActionExecuter plays them. Challenge battles can chain several enemies,
 * keep an HP/SP snapshot for retries, and can end on a game-over screen whose retry needs a
 * finished advertisement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BattleManager : MonoBehaviour {

    [SerializeField] private BattleJudge battleJudge;
    [SerializeField] private Image backGroundImage;
    [SerializeField] private BattleResultWindow battleResultWindow;
    [SerializeField] private GameObject gameOver;
    [SerializeField] private Button retryButton;
    [SerializeField] private Text retryButtonText;
    /// <summary>
    /// Each use calls DataManager.GetInstance() again, so the data objects are always read from the
    /// current instance.
    /// </summary>
    private DataManager dataManager
    {
        get { return DataManager.GetInstance(); }
    }
    private ParamData paramData
    {
        get { return dataManager.paramData; }
    }
    private BattleData battleData
    {
        get { return dataManager.battleData; }
    }
    private GameData gameData
    {
        get { return dataManager.gameData; }
    }
    private StoryData storyData
    {
        get { return dataManager.storyData; }
    }
    private ActionManager actionManager;
    private ActionExecuter actionExecuter;
    private StatusWindowManager statusWindowManager;
    private BattleDataManager battleDataManager;
    private EffectController effectController;
    private TipsManager tipsManager;
    private Shutter shutter;

    private CharacterParams pcParams
    {
        get { return battleData.pcParams; }
    }
    private CharacterParams enemyParams
    {
        get { return battleData.enemyParams; }
    }
    /// <summary>
    /// Holds turn actions keyed by speed; SortedList keeps its keys ascending and rejects
    /// duplicates, which MakeActionList must avoid.
    /// </summary>
    private SortedList<int, ActionExecData> actionDataList;
    private int turnCount;
    /// <summary>
    /// Any value other than Player maps to the enemy's parameters.
    /// </summary>
    private CharacterParams GetBattleParams(TargetCharacters  character)
    {
        return (character == TargetCharacters.Player) ? pcParams :enemyParams; 
    }

    // Use this for initialization
    void Start ()
    {
        // Every helper is looked up once here, and RunBattle and the game-over handlers assume
        // this has already happened.
        actionManager = FindObjectOfType(typeof(ActionManager)) as ActionManager;
        actionExecuter = FindObjectOfType(typeof(ActionExecuter)) as ActionExecuter;
        battleDataManager = FindObjectOfType(typeof(BattleDataManager)) as BattleDataManager;
        statusWindowManager = FindObjectOfType(typeof(StatusWindowManager)) as StatusWindowManager;
        effectController = FindObjectOfType(typeof(EffectController)) as EffectController;
        tipsManager = FindObjectOfType(typeof(TipsManager)) as TipsManager;
        adsManager = FindObjectOfType(typeof(AdsManager)) as AdsManager;
        actionDataList = new SortedList<int, ActionExecData>() ;
        shutter = FindObjectOfType(typeof(Shutter)) as Shutter;
        actionCoroutine = null;
        allExp = 0;
    }

    /// <summary>
    /// Runs the three phases strictly in sequence; continueFlag true keeps the existing enemy list
    /// and SP instead of rebuilding them.
    /// </summary>
    public IEnumerator RunBattle(AllCharacterList battleCharacter,bool continueFlag)
    {
        this.battleCharacter = battleCharacter;
        yield return StartCoroutine(EnumBattleStart(continueFlag));
        yield return StartCoroutine(EnumTurn());
        yield return StartCoroutine(EnumBattleEnd());
    }

    private void RunHpRecover(TargetCharacters target, int recoverNum)
    {
        effectController.PlayBattleEffect(BattleEffect.HpRecover, target);
        SoundManager.instance.PlaySE(SeBattleList.HpRecover);
        battleDataManager.AddHp(target, recoverNum);
    }
    private void RunSpRecover(TargetCharacters target, int recoverNum)
    {
        effectController.PlayBattleEffect(BattleEffect.SpRecover, target);
        SoundManager.instance.PlaySE(SeBattleList.SpRecover);
        battleDataManager.AddSp(target, recoverNum);
    }

    private void SetEnemySet(EnemySet enemySet)
    {
        // Swaps the displayed enemy and loads its parameters; currentCharacter is what later
        // battle results record.
        actionExecuter.SetEnemyBaseCharacter(enemySet.character);

        battleDataManager.SetEnemyParam(enemySet);
        currentCharacter = enemySet.character;
    }
    private IEnumerator EnumBattleEnd()
    {
        GameManager gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;

        // Stops the action coroutine in case it is still running before the judge and result
        // screens play.
        StopCoroutine(actionCoroutine);
        SoundManager.instance.StopBGM();
        yield return battleJudge.Show();

        yield return ShowBattleResult();
        // A lost challenge shows the game-over screen and exits, so AddExp, SubDay and the rest
        // below are not run. A won challenge advances to the next opponent and drops the retry
        // snapshot by resetting it to the -1 sentinel.
        if(battleData.battleType == BattleType.Challenge)
        {
            if(GetAllResult() == WinLose.Lose)
            {
                GameOver();
                yield break;
            }
            else if (GetAllResult() == WinLose.Win)
            {
                gameManager.UpdateNextBattle();
                battleData.gameOverd = false;
                battleData.retryPcHp = -1;
                battleData.retryPcSp = -1;
            }

        }


        battleData.battleFlag = false;
        shutter.Close();
        yield return new WaitForSeconds(0.5f);

        // Experience for every enemy in this battle is added in one call, then the day counters
        // move through SubDay and AddWeekDay.
        paramData.AddExp(allExp);
        gameData.SubDay();
        gameData.AddWeekDay();
        if(storyData.IsHeroin())
        {
            tipsManager.SetTipsVisible(false);
        }
        // Read before ResetParams and kept for the special-clear branch below.
        var allResult = GetAllResult();
        battleDataManager.ResetParams();
        statusWindowManager.Reset();
        if(storyData.GetStoryFlagDataIndex() == StoryFlagDataIndex.SCENE_4_8 && battleData.battleType == BattleType.Challenge)
        {
            battleDataManager.ResetPcParams();
        }

        yield return new WaitForSeconds(0.1f);

        // The next scene is picked in order: a running story resumes at its index, then come the
        // two Special-battle flags, and anything else returns to training.
        if(storyData.storyRunning)
        {
            gameManager.Story(true, false, BattleType.None, storyData.storyIndex);
        }
        else if((storyData.GetCurrentStoryFlag() == StoryFlag.AfterSpecial) && (battleData.battleType == BattleType.Special))
        {
            gameManager.Story(true, false, BattleType.None);
        }
        else if(storyData.GetCurrentStoryFlag() == StoryFlag.SpecialClear && battleData.battleType == BattleType.Special && (allResult == WinLose.Win) )
        {
            storyData.specialCleared = true;
            gameManager.Story(true, false, BattleType.None);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine( gameManager.Training(false));
        }
    }

    /// <summary>
    /// Win depends only on the enemy's HP being at or below zero, so a Special battle stopped by
    /// low player HP counts as a loss.
    /// </summary>
    private WinLose GetAllResult()
    {
        return (enemyParams.hp <= 0) ? WinLose.Win : WinLose.Lose;
    }
    public IEnumerator ShowBattleResult()
    {
        // The window is created under GeneralCanvas, shows every recorded result, and is destroyed
        // when its coroutine ends.
        GameObject generalCanvas = GameObject.Find("GeneralCanvas");
        var window = Instantiate(battleResultWindow, generalCanvas.transform);
        yield return StartCoroutine(window.ShowResult(battleData.battleResults, battleData.enemyNum));
        Destroy(window.gameObject);

        yield break;
    }

    private IEnumerator EnumBattleStart( bool continueFlag = false)
    {
        // A retryPcHp of -1 means no snapshot yet, so the first challenge start records the
        // player's HP and SP. After a game over (gameOverd) those values are restored, and every
        // retry begins from the same numbers.
        if (battleData.battleType == BattleType.Challenge)
        {
            if (battleData.retryPcHp == -1)
            {
                battleData.retryPcHp = paramData.GetPcHp();
                battleData.retryPcSp = paramData.GetPcSp();
            }

            if (battleData.gameOverd )
            {
                dataManager.paramData.SetPcHp(battleData.retryPcHp);
                dataManager.paramData.SetPcSp(battleData.retryPcSp);
            }

        }
        battleData.battleResults = new List<BattleResult>();
        turnCount = 0;

        tipsManager.SetTipsVisible(true);
        PlayBGM(battleCharacter);

        effectController.PlayBattleEffect(BattleEffect.WormUp, TargetCharacters.Player);
        battleDataManager.SetPcParam();
        // A continued battle keeps its enemy count and list, and enemySetList must hold at least
        // one entry by the next line.
        if(!continueFlag)
        {
            SetEnemyNum();
            SetEnemySetList();
        }
        SetEnemySet(battleData.enemySetList[0]);

        ResetSp(continueFlag);

        battleDataManager.SetBattleWindows();
        SetBackgroundSprite();


        actionManager.InitActionButtons(pcParams);
        yield return StartCoroutine(actionExecuter.BattleStartBeforeShutter() );
        // Cleared only after the restore above, so a later start does not restore again unless
        // GameOver sets the flag.
        battleData.gameOverd = false;
        // The shutter opens between the two executer coroutines, with 0.6 seconds allowed before
        // the entrance plays.
        shutter.Open();
        yield return new WaitForSeconds(0.6f);

        yield return StartCoroutine(actionExecuter.BattleStartAfterShutter());
    }

    private void SetBackgroundSprite()
    {
        var sprites = FindObjectOfType(typeof(BackGroundSprites)) as BackGroundSprites;
        backGroundImage.sprite = sprites.GetBackgroundSprite(battleData.backGround);
    }
    /// <summary>
    /// Only challenge battles against the three listed characters get an enemyNum of 3; every other
    /// case gets 1.
    /// </summary>
    private void SetEnemyNum()
    {
        if(battleData.battleType != BattleType.Challenge)
        {
            battleData.enemyNum = 1;
            return;
        }

        switch (gameData.nextBattle)
        {
            case AllCharacterList.GORO:
            case AllCharacterList.SABURO:
            case AllCharacterList.ICHIRO:
                battleData.enemyNum = 3;
                break;

            default:
                battleData.enemyNum = 1;
                break;
        }
    }
    private void ResetSp(bool continueFlag)
    {
        if (continueFlag)
            return;
        battleDataManager.ResetSp();

    }
    /// <summary>
    /// Special and Story battles share one track; otherwise LASTBOSS and HEROIN each get their own
    /// track and any other opponent gets Battle.
    /// </summary>
    private void PlayBGM(AllCharacterList character)
    {
        if (battleData.battleType == BattleType.Special)
        {
            SoundManager.instance.PlayBGM(BgmList.Special);
            return;
        }else if (battleData.battleType == BattleType.Story)
        {
            SoundManager.instance.PlayBGM(BgmList.Special);
            return;
        }

        if (character == AllCharacterList.LASTBOSS)
        {
            SoundManager.instance.PlayBGM(BgmList.LastBossBattle);
        }
        else if (character == AllCharacterList.HEROIN)
        {
            SoundManager.instance.PlayBGM(BgmList.HeroinBattle);
        }
        else
        {
            SoundManager.instance.PlayBGM(BgmList.Battle);
        }
    }
    /// <summary>
    /// Builds the queue of opponents fought in order. A Special battle gets one entry displayed as
    /// animationCharacter, which falls back to HEROIN when NONE. The three listed characters get
    /// two SetZakoEnemySet entries followed by the boss, and any other opponent gets one boss
    /// entry.
    /// </summary>
    private void SetEnemySetList()
    {
        var animationCharacter = battleData.animationCharacter;
        battleData.enemySetList = new List<EnemySet>();
        if (battleData.battleType == BattleType.Special)
        {
            if (animationCharacter == AllCharacterList.NONE)
            {
                animationCharacter = AllCharacterList.HEROIN;
            }

            SetBossEnemySet(animationCharacter);
            return;
        }

        if (battleCharacter == AllCharacterList.GORO || battleCharacter == AllCharacterList.SABURO || battleCharacter == AllCharacterList.ICHIRO)
        {
            SetZakoEnemySet();
            SetBossEnemySet(battleCharacter);
            return;
        }
        else
        {
            SetBossEnemySet(animationCharacter);
            return;

        }
    }
    /// <summary>
    /// Adds two entries built by ParamMaker.GetZakoEnemySet from battleCharacter's parameters,
    /// placed ahead of the boss.
    /// </summary>
    private void SetZakoEnemySet()
    {
        for (int i = 0; i < 2; i++)
        {
            CharacterParams zakoParams = paramData.GetParams(battleCharacter);
            battleData.enemySetList.Add(ParamMaker.GetZakoEnemySet(zakoParams));
        }

    }
    /// <summary>
    /// Parameters always come from battleCharacter; animationCharacter only changes which character
    /// is displayed, and battleCharacter is used when it is NONE.
    /// </summary>
    private void SetBossEnemySet(AllCharacterList animationCharacter = AllCharacterList.NONE)
    {
        var enemySet = new EnemySet();

        enemySet.param = paramData.GetParams(battleCharacter);
        if(animationCharacter == AllCharacterList.NONE)
        {
            enemySet.character = battleCharacter;
        }

        if (animationCharacter != AllCharacterList.NONE)
        {
            enemySet.character = animationCharacter;
        }
        battleData.enemySetList.Add(enemySet);
    }


    /// <summary>
    /// One iteration is one turn: select actions, run them, then check whether the current enemy is
    /// done and whether the battle is over. In a challenge the beaten enemy is dequeued before
    /// JudgeBattleFinish, so the battle ends once the player is down or the queue is empty.
    /// Otherwise the next enemy enters before turn-end upkeep.
    /// </summary>
    private IEnumerator EnumTurn()
    {
        SoundManager.instance.PlaySE(SeBattleList.Select);
        while (true)
        {
            SetTurnFirstTips();
            yield return StartCoroutine( actionManager.EnumSelectAction(pcParams,enemyParams));
            MakeActionList();
            tipsManager.HideText();

            // Kept in a field so that EnumBattleEnd can stop it.
            actionCoroutine = actionExecuter.EnumRunAction(actionDataList);
            yield return StartCoroutine( actionCoroutine);
            SetDownFlag();
            bool oneBattleEnd = JudgeOneBattleEnd();
            if(battleData.battleType == BattleType.Challenge&&oneBattleEnd)
            {
                battleData.enemySetList.RemoveAt(0);
            }
            if (oneBattleEnd)
            {
                SetBattleResult();
            }
            if (JudgeBattleFinish(oneBattleEnd))
            {
                yield break;
            }
            if (battleData.battleType == BattleType.Challenge && oneBattleEnd)
            {
                yield return StartCoroutine(EnumSetNextBattle());
            }
            yield return StartCoroutine(EnumTurnEnd());
        }
    }

    private void SetTurnFirstTips()
    {
        tipsManager.SetTurnTips(battleDataManager.GetTurnTips(turnCount), false);
    }

    /// <summary>
    /// Each side's speed is 999 minus its Judge.JudgeDefault result on its avoid rate, and choosing
    /// Diffence subtracts 900. For example, results of 100 and 100 both give 899, and the tie moves
    /// the enemy to 900. If the player defends, the keys become -1 against 899 instead.
    /// </summary>
    private void MakeActionList()
    {
        var pcActionData = actionManager.GetPcActionData();
        var enemyActionData = actionManager.GetEnemyActionData();
        var pcAvoidrate = pcParams.avoidRate;
        var enemyAvoidrate = enemyParams.avoidRate;

        var pcJudge = Judge.JudgeDefault(pcAvoidrate);
        var enemyJudge = Judge.JudgeDefault(enemyAvoidrate);

        var pcSpeed = 999 - pcJudge.result;
        var enemySpeed = 999 - enemyJudge.result;

        if(pcActionData.action == ActionList.Diffence)
        {
            pcSpeed -= 900;
        }
        if (enemyActionData.action == ActionList.Diffence)
        {
            enemySpeed -= 900;
        }

        // SortedList.Add throws ArgumentException on a duplicate key, so equal speeds must be
        // separated first.
        if(pcSpeed == enemySpeed)
        {
            enemySpeed++;
        }
        actionDataList.Add(pcSpeed, pcActionData );
        actionDataList.Add(enemySpeed, enemyActionData);

    }

    /// <summary>
    /// Only a player HP of exactly 0 sets the flag; RunRetry clears it.
    /// </summary>
    private void SetDownFlag()
    {
        if (pcParams.hp == 0)
        {
            gameData.downFlag = true;
        }
    }
    /// <summary>
    /// Only Challenge uses the zero-HP rule; Special, Story and any other type stop once the player
    /// is at 30% HP.
    /// </summary>
    private bool JudgeOneBattleEnd()
    {
        if (battleData.battleType == BattleType.Challenge)
        {
            return JudgeOneChallenge();
        }
        else if (battleData.battleType == BattleType.Special)
        {
            return JudgeOneSpecial();
        }
        else if (battleData.battleType == BattleType.Story)
        {
            return JudgeOneSpecial();
        }
        else
        {
            return JudgeOneSpecial();
        }
    }

    /// <summary>
    /// The current enemy's fight ends when either side reaches exactly 0 HP.
    /// </summary>
    private bool JudgeOneChallenge()
    {
        if (pcParams.hp == 0)
        {
            return true;
        }
        else if (enemyParams.hp == 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Ends when the player's HP rate is 0.3 or lower (for example, 30 of 100) or when the enemy is
    /// at 0.
    /// </summary>
    private bool JudgeOneSpecial()
    {
        if (pcParams.GetHpRate() <= 0.3f)
        {
            return true;
        }
        else if (enemyParams.hp == 0)
        {
            return true;
        }

        return false;

    }
    private bool JudgeBattleFinish(bool oneBattleEnd)
    {
        if (!oneBattleEnd)
        {
            return false;
        }


        if (battleData.battleType == BattleType.Challenge)
        {
            return JudgeChallenge();
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Runs after the beaten enemy has been removed, so a non-empty queue means another opponent
    /// follows.
    /// </summary>
    private bool JudgeChallenge()
    {
        if (pcParams.hp == 0)
        {
            return true;
        }
        else if (battleData.enemySetList.Count > 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }


    /// <summary>
    /// Between challenge opponents the beaten enemy retires and the player heals a quarter of max
    /// HP by integer division (maxHp 90 gives 22). The next queued enemy is then loaded and plays
    /// Enter.
    /// </summary>
    private IEnumerator EnumSetNextBattle()
    {
        if (actionDataList.Count > 0)
        {
            actionDataList.Clear();
        }
        actionExecuter.PlayEnemy(BattleAnimation.Retire);
        yield return new WaitForSeconds(0.7f);
        actionExecuter.PlayPc(BattleAnimation.Skill);
        RunHpRecover(TargetCharacters.Player, pcParams.maxHp/4);
        yield return new WaitForSeconds(0.5f);

        SetEnemySet(battleData.enemySetList[0]);

        actionExecuter.PlayPc(BattleAnimation.Default);
        yield return new WaitForSeconds(0.1f);
        actionExecuter.PlayEnemy(BattleAnimation.Enter);
        yield return new WaitForSeconds(0.5f);


    }
    /// <summary>
    /// Turn-end upkeep covers HP regeneration for both sides, a 0.3-second pause only if either one
    /// healed, SP regeneration, a reset of animations to Default, and the per-character turn
    /// counters. It also advances turnCount, which tips and experience use.
    /// </summary>
    private IEnumerator EnumTurnEnd()
    {
        bool hpRecoverFlag = false;
        hpRecoverFlag = RecoverHpTurnEnd(TargetCharacters.Player);
        // Using |= means the enemy's recovery still runs when the player has already healed.
        hpRecoverFlag |= RecoverHpTurnEnd(TargetCharacters.Enemy);

        if(hpRecoverFlag)
        {
            yield return new WaitForSeconds(0.3f);
        }

        RecoverSpTurnEnd(TargetCharacters.Player);
        RecoverSpTurnEnd(TargetCharacters.Enemy);

        actionExecuter.AnimationAllDefault();
        GainTurnCount(TargetCharacters.Player);
        GainTurnCount(TargetCharacters.Enemy);
        turnCount++;
    }

    /// <summary>
    /// Heals by the gainNum of the MaxHp gain parameter, but only when the target is below max HP
    /// and that amount is positive; returns whether any healing happened.
    /// </summary>
    private bool RecoverHpTurnEnd(TargetCharacters target)
    {
        var character = GetBattleParams(target);
        int recoverNum = character.GetGainParam(SubParam.MaxHp).gainNum;
        if (character.hp >= character.maxHp)
        {
            return false;
        }
        if(recoverNum <= 0)
        {
            return false;
        }

       RunHpRecover(target, recoverNum);
         return true;

    }
    /// <summary>
    /// Any target below max SP regains the gainNum of the player's MaxSp gain parameter plus one,
    /// so a gain of 2 restores 3.
    /// </summary>
    private void RecoverSpTurnEnd(TargetCharacters target)
    {
        var character = GetBattleParams(target);
        if (character.sp >= character.maxSp)
        {
            return;
        }

        int maxSpGain = pcParams.GetGainParam(SubParam.MaxSp).gainNum;

        RunSpRecover(target, maxSpGain + 1);
    }

    /// <summary>
    /// Advances the target's turn counter, then refreshes its status window with the updated
    /// parameters.
    /// </summary>
    private void GainTurnCount(TargetCharacters target)
    {
        var characterParams = GetBattleParams(target);
        var statusWindow = statusWindowManager.GetWindow(target);
        characterParams.GainTurnCount();
        statusWindow.Reset(characterParams);
    }

    /// <summary>
    /// Sets gameOverd so the next battle start restores the retry snapshot; when no ad is ready,
    /// the retry button is disabled and its label replaced.
    /// </summary>
    private void GameOver()
    {
        battleData.gameOverd = true;
        statusWindowManager.SetWindowVisible(false);
        gameOver.gameObject.SetActive(true);
        if(!adsManager.isAdsReady())
        {
            retryButton.interactable = false;
            retryButtonText.text = "広告がないため、再挑戦できません。\n広告が補充されるまでお待ち下さい";

        }

    }

    /// <summary>
    /// gameOverButtonTapped blocks repeated taps while the transition runs.
    /// </summary>
    public void GotoTitle()
    {
        if(gameOverButtonTapped)
        {
            return;
        }
        gameOverButtonTapped = true;
        StartCoroutine(RunGotoTitle());
    }

    public IEnumerator RunGotoTitle()
    {
        SoundManager.instance.PlaySE(SeBattleList.Agree);
        yield return new WaitForSeconds(0.3f);

        gameOver.gameObject.SetActive(false);
        GameManager gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        StartCoroutine(gameManager.Title(true));
    }
    public void Retry()
    {
        if (gameOverButtonTapped)
        {
            return;
        }
        gameOverButtonTapped = true;
        var options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(options);
        gameOverButtonTapped = false;
    }

    /// <summary>
    /// Only a fully finished ad triggers the retry; any other result leaves the game-over screen
    /// showing.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        if(result == ShowResult.Finished)
        {
            StartCoroutine(RunRetry());
        }
    }
    /// <summary>
    /// Resets battle state and restarts with continueFlag false, which rebuilds the enemies and SP.
    /// gameOverd is still set, so EnumBattleStart restores the snapshotted HP and SP.
    /// </summary>
    private IEnumerator RunRetry()
    {
        SoundManager.instance.PlaySE(SeBattleList.Agree);
        yield return new WaitForSeconds(0.3f);
        gameOver.gameObject.SetActive(false);

        shutter.Close();

        battleJudge.gameObject.SetActive(false);

        actionDataList.Clear();
        battleDataManager.ResetParams();
        statusWindowManager.Reset();
        allExp = 0;
        gameData.downFlag = false;
        yield return new WaitForSeconds(0.5f);


        StartCoroutine(RunBattle(battleCharacter,false));
        gameOverButtonTapped = false;

    }
    /// <summary>
    /// Appends this enemy's result; Special and Story share one scoring rule and Challenge uses
    /// another.
    /// </summary>
    private void SetBattleResult()
    {
        BattleResult result = null;

        if (battleData.battleType == BattleType.Special)
        {
            result = GetBattleResultSpecial();
        }
        else if (battleData.battleType == BattleType.Story)
        {
            result = GetBattleResultSpecial();
        }
        else if (battleData.battleType == BattleType.Challenge)
        {
            result = GetBattleResultChallenge();
        }

        battleData.battleResults.Add(result);

    }


    /// <summary>
    /// baseExp is (level+1)*8 + turnCount*2, and gainExp is level*8 scaled by the fraction of HP
    /// the enemy has lost. At level 4, turn 3 and 25% enemy HP left, this gives 46 + (int)(32*0.75)
    /// = 46 + 24 = 70. The entry is a win only when enemy HP is at or below 0.
    /// </summary>
    private BattleResult GetBattleResultSpecial()
    {
        float enemyHp = enemyParams.hp;
        float pcHpRate = pcParams.GetHpRate();
        float enemyDamageRate = 1 - enemyParams.GetHpRate();
        int baseExp = (enemyParams.level+1) * 8 + turnCount * 2;
        int gainExp = (int)(enemyParams.level * 8 * enemyDamageRate) ;
        int exp = baseExp + gainExp;

        allExp += exp;
        var result = new BattleResult();
        result.character = currentCharacter;
        result.result = WinLose.Lose;

        if (pcHpRate < 0.3f)
        {
            result.result = WinLose.Lose;
        }
        if (enemyHp <= 0)
        {
            result.result = WinLose.Win;

        }

        result.exp = exp;
        return result;
    }
    /// <summary>
    /// The player wins this entry unless their HP is exactly 0; turnCount/4 uses integer division,
    /// so turn 7 adds 1.
    /// </summary>
    private BattleResult GetBattleResultChallenge()
    {
        float enemyDamageRate = 1 - enemyParams.GetHpRate();
        int exp = GetChallengeExp(enemyDamageRate) + turnCount /4 ;
        allExp += exp;
        var result = new BattleResult()
        {
            character = currentCharacter,
            result = (pcParams.hp == 0) ? WinLose.Lose : WinLose.Win,
            exp = exp
        };
        return result;
    }
    /// <summary>
    /// The listed characters earn (level+1)*16 scaled by expRate and any other earns (level+1)*8,
    /// both truncated; at level 4 and rate 0.5 that is 40 against 20.
    /// </summary>
    int GetChallengeExp(float expRate)
    {
        int bossExp = (int)((enemyParams.level + 1) * 16 * expRate);
        switch (currentCharacter)
        {
            case AllCharacterList.ROKURO:
                return bossExp;
            case AllCharacterList.SIRO:
                return bossExp;
            case AllCharacterList.ZIRO:
                return bossExp;
            case AllCharacterList.GORO:
                return bossExp;
            case AllCharacterList.SABURO:
                return bossExp;
            case AllCharacterList.ICHIRO:
                return bossExp;
            case AllCharacterList.LASTBOSS:
                return bossExp;
            case AllCharacterList.HEROIN:
                return bossExp;
            default:
                return (int)((enemyParams.level + 1) * 8 * expRate);
        }
    }

    /// <summary>
    /// battleCharacter is the opponent passed to RunBattle and the source of enemy parameters;
    /// currentCharacter is the enemy displayed now.
    /// </summary>
    private AllCharacterList battleCharacter;
    private AllCharacterList currentCharacter;
    private IEnumerator actionCoroutine;
    /// <summary>
    /// Sum of experience over this battle's results; it is added to the player in EnumBattleEnd and
    /// reset on retry.
    /// </summary>
    private int allExp;

    private AdsManager adsManager;
    private bool gameOverButtonTapped;
}
