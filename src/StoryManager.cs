/*
 * Plays a scripted story scene as a coroutine and hands control back to the game manager when it
 * ends. RunStory loads the scene through StoryReader and steps through its items in order,
 * dispatching each item to a helper that shows a speech cloud, a large speech panel, an animation,
 * a fade, a shutter or an effect. Update turns short touches into taps that release the wait
 * between items. SetSkip, SetPass and ExitStory change shared flags that the running loop reads.
 * Progress goes to StoryData after every item so that a later RunStory with a nonzero index can
 * rebuild the screen through ContinueStory and resume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CharacterDefinition;

public class StoryManager : MonoBehaviour {

    /// <summary>
    /// Number of character slots: five left positions (LUp to LDown) and five right positions (RUp
    /// to RDown), indexed by the StoryPosition value.
    /// </summary>
    public static int allPisitionsNum = 10;
    /// <summary>
    /// Typing waits for the normal speech clouds and for the large panels (the LL fields); the Skip
    /// values are used while skipping and the Pass values while passing.
    /// </summary>
    private static float serifWaitDefault = 0.05f;
    private static float serifWaitPass;
    private static float serifWaitSkip = 0.03f;
    private static float serifLLWaitDefault = 0.25f;
    private static float serifLLWaitPass;
    private static float serifLLWaitSkip = 0.03f;


    /// <summary>
    /// One slot per story position, indexed by casting a StoryPosition to int.
    /// </summary>
    [SerializeField]
    private CharacterBase[] characterBases;
    /// <summary>
    /// Index 0 is the left speech cloud and index 1 is the right one, as read by serifLeft and
    /// serifRight.
    /// </summary>
    [SerializeField]
    private SerifCloud[] serifClouds;
    /// <summary>
    /// Index 0 is the left large panel, 1 is the right panel and 2 is the centered panel, as chosen
    /// in ShowLargeSerif.
    /// </summary>
    [SerializeField]
    private SerifLL[] serifLLs;

    /// <summary>
    /// Prefab that SetLog clones once for every line of dialogue added to the scrolling log.
    /// </summary>
    [SerializeField]
    private StoryLog storyLog;
    [SerializeField]
    private GameObject storyLogContent;
    [SerializeField]
    private Image backGroundImage;
	[SerializeField]
    private Animator shadowAnimator;
	[SerializeField]
    private Animator flushAnimator;

    [SerializeField]
    ScrollRect scrollRect;
    [SerializeField]
    ContentSizeFitter scrollContentSizeFitter;
    [SerializeField]
    Button exitButton;
    /// <summary>
    /// Set by Update or by SetSkip and SetPass, and read by the WaitUntil in RunStory; cleared at
    /// the start of every item so a tap can only release the item that is currently shown.
    /// </summary>
    private bool isTapped = false;
  private GameManager gameManager;

    private bool isSkippingStory = false;
    private bool isPassingStory = false;
    /// <summary>
    /// Stays false while an item is still being played, so Update ignores taps made during typing
    /// or animation.
    /// </summary>
    private bool storyItemIsShown = false;
    private Shutter shutter;

    private Story story;

    private bool isBattleRunning = false;

    /// <summary>
    /// Set by ExitStory; the RunStory loop checks it after each item and stops.
    /// </summary>
    private bool exitStory = false;
    private string title;
    /// <summary>
    /// Where the current touch began; Update compares it with the release point to tell a tap from
    /// a scroll.
    /// </summary>
    private Vector2 preTouchPosition;

    private SerifCloud serifLeft
    {
        get { return serifClouds[0]; }
    }
    private SerifCloud serifRight
    {
        get { return serifClouds[1]; }
    }

    private DataManager dataManager
    {
        get { return DataManager.GetInstance(); }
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


    // Use this for initialization
    void Start () {
        // Every flag is reset here so that a fresh component starts with no skip, pass, exit or
        // pending tap.
        isTapped = false;
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        isSkippingStory = false;
        isPassingStory = false;
        storyItemIsShown = false;
        isBattleRunning = false;
        exitStory = false;

        preTouchPosition = Vector2.zero;

        shutter = FindObjectOfType(typeof(Shutter)) as Shutter;
	}
	
	// Update is called once per frame
	void Update () {
        // Positions are read only while a touch is active; with no touch the position is left at
        // zero.
        AppUtil.TouchInfo touchInfo = AppUtil.GetTouch();
        Vector2 touchPosition = touchInfo == AppUtil.TouchInfo.None ? Vector2.zero : AppUtil.GetTouchPosition();
        if (touchInfo == AppUtil.TouchInfo.Began)
        {
            preTouchPosition = touchPosition;
        }
        else if (touchInfo == AppUtil.TouchInfo.Ended)
        {
            // Only vertical movement counts. For example, a touch that starts at y 300 and ends at
            // y 306 gives 6, which is a tap; if it ends at y 340 it gives 40 and is treated as a
            // scroll of the log.
            float dif = System.Math.Abs(System.Math.Abs(preTouchPosition.y) - System.Math.Abs(touchPosition.y));
            if (dif <= 10f && storyItemIsShown) { isTapped = true; }
        }
    }

    /// <summary>
    /// Runs the items of the named scene from index onward. A nonzero index resumes a saved scene:
    /// ContinueStory first rebuilds the screen from the earlier items. When the scene ends, control
    /// goes to a battle, the next scene, the ending, the purchase flow or training.
    /// </summary>
    public IEnumerator RunStory (string title, BattleType battleType, bool fromBattle, int index = 0) {

        // The exit button stays hidden until the game has been cleared once.
        if (!GeneralData.GetInstance().allClearedOnce)
        {
            exitButton.gameObject.SetActive(false);
        }


        this.title = title;

        AnimationCharacters characters = FindObjectOfType(typeof(AnimationCharacters)) as AnimationCharacters;
        shutter = FindObjectOfType(typeof(Shutter)) as Shutter;

        // These values are saved so that the scene can be resumed later at storyIndex.
        storyData.storyRunning = true;
        storyData.storyBattleType = battleType;
        storyData.storyIndex = index;
        story = StoryReader.ReadStory(title);

        yield return new WaitForSeconds(0.1f);

        // For example, resuming at 12 rebuilds the state from items 0 to 11, and the increment
        // makes the loop start at 13, so the item saved at 12 (usually the battle item) does not
        // run again.
        if (index != 0)
        {
            yield return StartCoroutine(ContinueStory(story, index, fromBattle));
            index++;
        }

        bool waitFlag = true;
        bool battleFlag = false;
        for (int key = index; key < story.items.Length; key++)
        {
            isTapped = false;
            storyItemIsShown = false;
            bool logFlag = false;
            // Large panels are shown only for the item that uses them, so all three are hidden
            // before each item.
            serifLLs[0].gameObject.SetActive(false);
            serifLLs[1].gameObject.SetActive(false);
            serifLLs[2].gameObject.SetActive(false);
            StoryItem item = story.items[key];
            // The item's own waitFlag decides whether to wait for a tap; several cases below
            // override it.
            waitFlag = item.waitFlag;
            switch (item.storyType)
            {
                case StoryType.BackGround:
                    SetBackgroundSprite(item.background);
                    break;
                case StoryType.Init:
                    InitCharacter(item);
                    // Placing a character never waits for a tap, so consecutive Init items appear
                    // together.
                    waitFlag = false;
                    break;
                case StoryType.Serif:
                case StoryType.SerifL:
                    yield return StartCoroutine(ShowNormalSerif(item));
                    logFlag = true;
                    break;
                case StoryType.SerifLL:
                case StoryType.SerifExL:
                    yield return StartCoroutine(ShowLargeSerif(item));
                    logFlag = true;
                    break;
                case StoryType.Action:
                case StoryType.ChainAction:
                    yield return StartCoroutine(PlayAnimation(item));
                    break;
                case StoryType.BGM:
                    // On a BGM item the waitFlag means play (true) or stop (false) rather than
                    // wait for a tap.
                    PlayBGM(waitFlag);
                    waitFlag = false;
                    break;
                case StoryType.Challenge:
                    // A battle item only fills battleData here; the battle itself starts after the
                    // item's index is saved.
                    battleFlag = true;
                    waitFlag = false;
                    battleData.animationCharacter = item.battleCharacter;
                    battleData.backGround = item.background;
                    battleData.battleType = BattleType.Challenge;
                    break;
                case StoryType.Special:
                    battleFlag = true;
                    waitFlag = false;
                    battleData.animationCharacter = item.battleCharacter;
                    battleData.backGround = item.background;
                    battleData.battleType = BattleType.Special;
                    break;
                case StoryType.ShutterOpen:
                    yield return new WaitForSeconds(0.2f);
                    shutter.Open();
                    yield return new WaitForSeconds(0.5f);
                    waitFlag = false;
                    break;
                case StoryType.ShutterClose:
                    shutter.Close();
                    yield return new WaitForSeconds(0.5f);
                    waitFlag = false;
                    break;
				case StoryType.FadeIn:
                    shadowAnimator.Play("FadeIn", 0, 0.0f);
					yield return new WaitForSeconds(0.5f);
					logFlag = false;
                    waitFlag = false;
					break;
				case StoryType.FadeOut:
					shadowAnimator.Play("FadeOut", 0, 0.0f);
                    serifLeft.gameObject.SetActive(false);
                    serifRight.gameObject.SetActive(false);
					yield return new WaitForSeconds(0.5f);
					logFlag = false;
                    waitFlag = false;
					break;
				case StoryType.FlushIn:
					flushAnimator.Play("FlushIn", 0, 0.0f);
					yield return new WaitForSeconds(0.5f);
					logFlag = false;
                    waitFlag = false;
					break;
				case StoryType.FlushOut:
					flushAnimator.Play("FlushOut", 0, 0.0f);
                    serifLeft.gameObject.SetActive(false);
                    serifRight.gameObject.SetActive(false);
					yield return new WaitForSeconds(0.5f);
					logFlag = false;
                    waitFlag = false;
					break;
                case StoryType.Destroy:
                    DestroyCharacter(item);
                    break;
                case StoryType.Wait:
                    // Both skip and pass modes ignore timed pauses.
                    if (!(isSkippingStory || isPassingStory))
                    {
                        yield return new WaitForSeconds(item.waitTime);
                    }
                    break;
                case StoryType.Effect:
                    yield return StartCoroutine(PlayEffect(item.effect));
                    break;
            }
            // After an exit, RunExitStory owns the ending, so this loop must not reach the
            // end-of-scene handling below.
            if (exitStory)
            {
                yield break;
            }

            // Only the speech types add a line to the log.
            if (logFlag)
            {
                SetLog(item.character, item.characterName, item.serif);
                // The short wait gives the log layout time to include the new entry before the
                // scroll is set to the bottom (0 is the bottom in a ScrollRect).
                yield return new WaitForSeconds(0.05f);
                scrollRect.verticalNormalizedPosition = 0f;
            }
            // From here on, taps count toward releasing this item.
            storyItemIsShown = true;
            
            // Saved after the item has been shown, so resuming at this index restores the state
            // before it and continues after it.
            storyData.storyIndex = key;

            if (battleFlag)
            {
                if (storyData.storyIndex + 1 >= story.items.Length)//次のインデックスまでしか対戦フラグを保存できないので
                {
                    storyData.AddStoryFlagDataIndex();
                    storyData.storyRunning = false;
                    storyData.storyBattleType = BattleType.None;
                    storyData.storyIndex = 0;
                }

                // RunBattle is started as its own coroutine and this loop ends, so none of the
                // end-of-scene handling below runs on the battle path.
                StartCoroutine(RunBattle());
                yield break;
            }


            // A normal Serif item that does not wait for a tap still pauses briefly before the
            // next item.
            if (!waitFlag && item.storyType == StoryType.Serif)
            {
                yield return new WaitForSeconds(0.2f);
            }
            else if (waitFlag && !isSkippingStory && !isPassingStory)
            {
                // In skip or pass mode this wait is bypassed entirely; otherwise it holds until
                // Update or SetSkip or SetPass sets isTapped.
                yield return new WaitUntil(() => //trueになるまでtapping
                {
                    return (true == isTapped);
                });
            }
        }
        // This scene resets the days and chains straight into scene_5_1 without going back to
        // training.
        if (title == "scene_4_8")
        {
            gameData.ResetDays();
            storyData.AddStoryFlagDataIndex();
            storyData.storyRunning = false;
            storyData.storyBattleType = BattleType.None;
            storyData.storyIndex = 0;
            yield return new WaitForSeconds(0.7f);
            StartCoroutine(RunStory("scene_5_1", BattleType.None, false, 0));
            yield break;
        }
        if (title == "scene_9_9")
        {
            StartCoroutine(gameManager.Ending());
            yield break;
        }
        if (battleFlag)
        {
            yield break;
        }



        // The scene is finished: the story flag advances and the saved resume state is cleared.
        storyData.AddStoryFlagDataIndex();
        storyData.storyRunning = false;
        storyData.storyBattleType = BattleType.None;
        storyData.storyIndex = 0;
        yield return new WaitForSeconds(0.1f);

        // At the end of scene_5_1 without the purchase, the game saves to slot 0, marks the first
        // half as played and opens the purchase flow instead of training.
        if (title == "scene_5_1" && !GeneralData.GetInstance().paidForLatterHalf)
        {
            dataManager.SaveData(0);
            GeneralData.GetInstance().playedFirstHalf = true;
            GeneralData.GetInstance().playedLatterHalf = false;
            StartCoroutine(gameManager.PayForLatterHalf());
            yield break;
        }
        StartCoroutine(gameManager.Training(false));
    }
    
    /// <summary>
    /// Hides both speech clouds, then places the character in the slot for its position and starts
    /// the Wait animation.
    /// </summary>
    private void InitCharacter(StoryItem storyItem)
    {
        serifLeft.gameObject.SetActive(false);
        serifRight.gameObject.SetActive(false);
        characterBases[(int)storyItem.position].SetCharacter(storyItem.character, storyItem.position);
        characterBases[(int)storyItem.position].Play(StoryAnimation.Wait);
    }

    /// <summary>
    /// Shows one line in the left or right speech cloud and starts the speaker's animation without
    /// waiting for it. The coroutine ends when the cloud's ShowSerif finishes.
    /// </summary>
    private IEnumerator ShowNormalSerif(StoryItem storyItem)
    {
        bool largeFlag = false;
        if (storyItem.storyType == StoryType.SerifL)
        {
            largeFlag = true;
        }

        // The player's text speed setting applies unless skip or pass mode replaces it.
        float serifWait = GeneralData.GetInstance().storyTextWait;

        if (isSkippingStory)
        {
            serifWait = serifWaitSkip;
        }
        else if (isPassingStory)
        {
            serifWait = serifWaitPass;
        }
        SerifCloud cloud;
        // RUp and every position after it in StoryPosition order use the right cloud; the five
        // left positions use the left cloud.
        if (StoryPosition.RUp <= storyItem.position)
        {
            serifLeft.gameObject.SetActive(false);
            serifRight.gameObject.SetActive(true);
            cloud = serifRight;
        }
        else
        {
            serifLeft.gameObject.SetActive(true);
            serifRight.gameObject.SetActive(false);
            cloud = serifLeft;
        }



        // For an attack, the target plays Damage while the speaker attacks toward targetPos;
        // neither animation is awaited, unlike in PlayAnimation.
        if (storyItem.animation == StoryAnimation.Attack1)
        {
            characterBases[(int)storyItem.targetPos].Play(StoryAnimation.Damage);
            characterBases[(int)storyItem.position].PlayAttack(storyItem.animation, storyItem.targetPos);
        }
        else if (storyItem.animation != StoryAnimation.None)
        {
            characterBases[(int)storyItem.position].Play(storyItem.animation);
        }

        
        // GetPosition turns the speaker's slot into the coordinate that ShowSerif receives.
        cloud.SetWait(serifWait);
        yield return StartCoroutine(cloud.ShowSerif(storyItem.position.GetPosition(), storyItem.characterName, storyItem.serif, largeFlag));
    }

    /// <summary>
    /// Shows one line in a large panel, hiding the normal clouds first. Left positions use panel 0,
    /// StoryPosition.None uses the centered panel 2, and the rest use panel 1. SerifExL sets the
    /// exL flag that is passed to the panel.
    /// </summary>
    private IEnumerator ShowLargeSerif(StoryItem storyItem)
    {
        serifLeft.gameObject.SetActive(false);
        serifRight.gameObject.SetActive(false);
        SerifLL serifLL = null;
        float serifWait = serifLLWaitDefault;
        bool center = false;
        if (isSkippingStory)
        {
            serifWait = serifLLWaitSkip;
        }
        else if (isPassingStory)
        {
            serifWait = serifLLWaitPass;
        }
        // In the left panel, HEROIN is swapped for HEROIN_R before the panel gets the character.
        if (storyItem.position <= StoryPosition.LDown)
        {
            serifLL = serifLLs[0];
            if (storyItem.character == AllCharacterList.HEROIN)
            {
                storyItem.character = AllCharacterList.HEROIN_R;
            }
        }
        else if (StoryPosition.None == storyItem.position)
        {
            serifLL = serifLLs[2];
            center = true;
        }
        else
        {
            serifLL = serifLLs[1];
        }
        serifLL.gameObject.SetActive(true);
        serifLL.SetWait(serifWait);
        bool exLFlag = false;
        if (StoryType.SerifExL == storyItem.storyType)
        {
            exLFlag = true;
        }
        yield return StartCoroutine(serifLL.ShowSerif(storyItem.serif, storyItem.character, exLFlag, storyItem.waitFlag, center));
    }

    /// <summary>
    /// Unlike ShowNormalSerif, this waits for the animation to finish, and Damage is played only if
    /// the target slot holds a character.
    /// </summary>
    private IEnumerator PlayAnimation(StoryItem storyItem)
    {
        if (storyItem.animation == StoryAnimation.Attack1)
        {
            CharacterBase targetBase = characterBases[(int)storyItem.targetPos];
            if (targetBase.wasSetCharacter())
            {
                characterBases[(int)storyItem.targetPos].Play(StoryAnimation.Damage);
            }
            yield return StartCoroutine(characterBases[(int)storyItem.position].PlayAttackWithWait(storyItem.animation, storyItem.targetPos));
            
        }
        else
        {
            yield return StartCoroutine(characterBases[(int)storyItem.position].PlayWithWait(storyItem.animation));
        }
    }

    /// <summary>
    /// true plays the Training track and false stops all background music.
    /// </summary>
    private void PlayBGM(bool play)
    {
        if (play)
        {
            SoundManager.instance.PlayBGM(BgmList.Training);
        }
        else
        {
            SoundManager.instance.StopBGM();
        }
    }

    /// <summary>
    /// Chooses the opponent: LASTBOSS while the story flag is FIRSTTIME, HEROIN at the SCENE_5_1
    /// flag index, otherwise gameData.nextBattle. The battle runs as a separate coroutine, and this
    /// one ends at once.
    /// </summary>
    private IEnumerator RunBattle()
    {
        if (StoryFlag.FIRSTTIME == storyData.GetCurrentStoryFlag())
        {
            StartCoroutine(gameManager.BattleStart(AllCharacterList.LASTBOSS, false));
        }
        else if (StoryFlagDataIndex.SCENE_5_1 == storyData.GetStoryFlagDataIndex())
        {
            StartCoroutine(gameManager.BattleStart(AllCharacterList.HEROIN, false));
        }
        else
        {
            StartCoroutine(gameManager.BattleStart(gameData.nextBattle, false));
        }

        yield break;
    }

    /// <summary>
    /// Removes the character from the slot at the item's position.
    /// </summary>
    private void DestroyCharacter(StoryItem item)
    {
        CharacterBase characterBase = characterBases[(int)item.position];
        characterBase.DestroyCharacter();
        return;
    }

    /// <summary>
    /// Rebuilds the screen for a resumed scene by replaying items 0 to index-1 without waits or
    /// typing: background, character placement, the last animation per slot, music state and the
    /// log. When fromBattle is true, only the log, the music state and Destroy items are replayed,
    /// so background, placement and animations are left unchanged. It then opens the shutter and
    /// fades in unless the next items already do so.
    /// </summary>
    private IEnumerator ContinueStory(Story story, int index, bool fromBattle)
    {
        StoryType storyType = StoryType.Serif;
        StoryPosition position = StoryPosition.LMid;
        StoryAnimation animation = StoryAnimation.Wait;
        AllCharacterList character = AllCharacterList.NONE;
        bool isPlayBGM = false;
        string characterName = string.Empty;
        string serif = string.Empty;
        // The final state for each slot; NONE and None mean the slot is empty or has no animation.
        AllCharacterList[] characters = new AllCharacterList[allPisitionsNum];
        StoryAnimation[] animations = new StoryAnimation[allPisitionsNum];
        for (int i = 0; i < allPisitionsNum; i++)
        {
            characters[i] = AllCharacterList.NONE;
            animations[i] = StoryAnimation.None;
        }
        bool fadeinFlag = true;

        // These locals always hold the fields of the item currently being replayed.
        for (int i = 0; i < index; i++)
        {
            StoryItem item = story.items[i];
            storyType = item.storyType;
            position = item.position;
            animation = item.animation;
            character = item.character;
            serif = item.serif;
            characterName = item.characterName;
            if (StoryType.BackGround == storyType)
            {
                if (fromBattle)
                {
                    continue;
                }
                SetBackgroundSprite(item.background);
            }
            else if (StoryType.Init == storyType)
            {
                if (fromBattle)
                {
                    continue;
                }
                // A character occupies only one slot: placing it clears it from every other slot.
                // For example, Init HEROIN at LMid (2) followed by Init HEROIN at RMid (7) leaves
                // only characters[7] set.
                characters[(int)position] = character;
                for (int j = 0; j < characters.Length; j++)
                {
                    if (characters[j] == character && j != (int)position)
                    {
                        characters[j] = AllCharacterList.NONE;
                    }
                }
            }
            else if (StoryType.Action == storyType ||
                StoryType.ChainAction == storyType)
            {
                if (fromBattle)
                {
                    continue;
                }
                animations[(int)position] = animation;
            }
            else if (StoryType.BGM == storyType)
            {
                // Only the last BGM item before index decides whether music plays after the
                // rebuild.
                isPlayBGM = item.waitFlag;
            }
            else if (StoryType.Serif == storyType ||
                StoryType.SerifL == storyType ||
                StoryType.SerifLL == storyType ||
                StoryType.SerifExL == storyType)
            {
                // Log lines are restored in every case, including after a battle.
                SetLog(character, characterName, serif);
                if (fromBattle)
                {
                    continue;
                }
                if (StoryAnimation.None != animation)
                {
                    animations[(int)position] = animation;
                }
            }
            else if (StoryType.Destroy == storyType)
            {
                // A destroyed slot stays empty unless a later Init fills it again.
                characters[(int)position] = AllCharacterList.NONE;
                animations[(int)position] = StoryAnimation.None;
            }
        }
        // Scrolls the restored log to its newest line.
        scrollRect.verticalNormalizedPosition = 0f;

        AnimationCharacters animationCharacters = FindObjectOfType(typeof(AnimationCharacters)) as AnimationCharacters;
        for (int i = 0; i < allPisitionsNum; i++)
        {
            if (AllCharacterList.NONE != characters[i])
            {
                characterBases[i].SetCharacter(characters[i], (StoryPosition)i);
                characterBases[i].Play(StoryAnimation.Wait);
            }
            // Default is played before the recorded animation, and only in slots that hold a
            // character.
            if ((StoryAnimation.None != animations[i]) && (AllCharacterList.NONE != characters[i]))
            {
                characterBases[i].Play(StoryAnimation.Default);
                characterBases[i].Play(animations[i]);
            }
        }

        yield return new WaitForSeconds(0.5f);

        // items[index + 1] is the first item RunStory will run after resuming, so if it opens the
        // shutter or fades in itself, that step is skipped here.
        bool shutterFlag = true;
        if (story.items.Length > (index + 1))
        {
            StoryType nextStoryType = story.items[index + 1].storyType;
            if (StoryType.ShutterOpen == nextStoryType)
            {
                shutterFlag = false;
            }
            if (StoryType.FadeIn == nextStoryType)
            {
                fadeinFlag = false;
            }
        }
        // If the resumed item is itself a battle item, the fade-in is skipped.
        if (index > 0)
        {
            StoryType stype = story.items[index].storyType;
            if (stype == StoryType.Special || stype == StoryType.Challenge)
            {
                fadeinFlag = false;
            }
        }

        if (shutterFlag)
        {
            shutter.Open();
            yield return new WaitForSeconds(0.5f);
        }
        if (fadeinFlag)
        {
            shadowAnimator.Play("FadeIn", 0, 0.0f);
            yield return new WaitForSeconds(0.5f);
        }
        // Applies the music state found during the replay.
        PlayBGM(isPlayBGM);

        yield break;
    }

    /// <summary>
    /// Only Hanabi has a handler; any other effect finishes immediately.
    /// </summary>
    private IEnumerator PlayEffect(StoryEffect effect)
    {
        if (StoryEffect.Hanabi == effect)
        {
            yield return StartCoroutine(PlayHanabiEffect(effect));
        }
        yield break;
    }

    /// <summary>
    /// Waits until the scene's EffectController has finished running the effect.
    /// </summary>
    private IEnumerator PlayHanabiEffect(StoryEffect effect)
    {
        EffectController effectController = FindObjectOfType(typeof(EffectController)) as EffectController;
        yield return StartCoroutine(effectController.RunStoryEffect(effect));

        yield break;
    }



    /// <summary>
    /// Each call clones the log prefab under the log content. Passing false to SetParent keeps the
    /// clone's local layout values. Forcing the vertical layout updates the content height right
    /// away.
    /// </summary>
    private void SetLog(AllCharacterList character, string name, string serif)
    {
        StoryLog log = Instantiate(storyLog);
        log.transform.SetParent(storyLogContent.transform, false);
        log.SetData(character, name, serif);
        scrollContentSizeFitter.SetLayoutVertical();
    }

    /// <summary>
    /// Setting isTapped also releases a tap wait that is already pending, so skipping starts at
    /// once.
    /// </summary>
    public void SetSkip()
    {
        isSkippingStory = true;
        isTapped = true;
    }
    public void ExitSkip()
    {
        isSkippingStory = false;
    }

    /// <summary>
    /// Works like SetSkip, but uses the pass typing speeds.
    /// </summary>
    public void SetPass()
    {
        isPassingStory = true;
        isTapped = true;
    }
    public void ExitPass()
    {
        isPassingStory = false;
    }

    /// <summary>
    /// Runs when the player exits early: searches from the saved storyIndex for the first Challenge
    /// or Special item, fills battleData, sets isBattleRunning and starts that battle. storyIndex
    /// follows the search, so with no battle it ends at the last item.
    /// </summary>
    private IEnumerator PassToBattle()
    {
        int index = storyData.storyIndex;
        for (int i = index; i < story.items.Length; i++)
        {
            StoryItem item = story.items[i];
            bool battleFlag = false;
            storyData.storyIndex = i;

            switch (item.storyType)
            {
                case StoryType.Challenge:
                    battleFlag = true;
                    battleData.animationCharacter = item.battleCharacter;
                    battleData.backGround = item.background;
                    battleData.battleType = BattleType.Challenge;
                    break;
                case StoryType.Special:
                    battleFlag = true;
                    battleData.animationCharacter = item.battleCharacter;
                    battleData.backGround = item.background;
                    battleData.battleType = BattleType.Special;
                    break;
            }
            if(battleFlag == true)
            {
                isBattleRunning = true;
                StartCoroutine(RunBattle());
                yield break;
            }
        }

        yield break;
    }

    /// <summary>
    /// Disabling the button prevents a second exit, and exitStory stops the RunStory loop after its
    /// current item.
    /// </summary>
    public void ExitStory()
    {
        SoundManager.instance.StopBGM();
        exitButton.interactable = false;
        exitStory = true;
        StartCoroutine(RunExitStory());
    }

    /// <summary>
    /// Finishes a scene that the player left early. A remaining battle takes precedence; otherwise
    /// it repeats RunStory's end-of-scene branches, closing the shutter before moving on.
    /// </summary>
    private IEnumerator RunExitStory()
    {
        yield return StartCoroutine(PassToBattle());
        if (isBattleRunning)
        {
            yield break;
        }

        // Unlike the normal ending, scene_5_1 is started through gameManager.RunStory, not
        // directly by this component.
        if (title == "scene_4_8")
        {
            gameData.ResetDays();
            shutter.Close();
            yield return new WaitForSeconds(0.7f);
            storyData.AddStoryFlagDataIndex();
            storyData.storyRunning = false;
            storyData.storyBattleType = BattleType.None;
            storyData.storyIndex = 0;
            gameManager.RunStory(false, false, BattleType.None, "scene_5_1", 0, null);
            yield break;
        }
        if (title == "scene_5_1")
        {
            GeneralData.GetInstance().playedFirstHalf = true;
        }
        // Same purchase check as at the normal end of scene_5_1: save to slot 0, set the
        // half-played flags, then open the purchase flow.
        if (title == "scene_5_1" && !GeneralData.GetInstance().paidForLatterHalf)
        {
            shutter.Close();
            yield return new WaitForSeconds(0.7f);
            storyData.AddStoryFlagDataIndex();
            storyData.storyRunning = false;
            storyData.storyBattleType = BattleType.None;
            storyData.storyIndex = 0;
            yield return new WaitForSeconds(0.3f);
            dataManager.SaveData(0);
            GeneralData.GetInstance().playedFirstHalf = true;
            GeneralData.GetInstance().playedLatterHalf = false;
            StartCoroutine(gameManager.PayForLatterHalf());
            yield break;
        }
        if (title == "scene_9_9")
        {
            StartCoroutine(gameManager.Ending());
            yield break;
        }



        // The default exit closes the shutter, advances the story flag, clears the resume state
        // and returns to training.
        shutter.Close();
        storyData.AddStoryFlagDataIndex();
        storyData.storyRunning = false;
        storyData.storyBattleType = BattleType.None;
        storyData.storyIndex = 0;
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(gameManager.Training(false));
    }

    /// <summary>
    /// If the lookup returns no sprite, the current background stays.
    /// </summary>
    private void SetBackgroundSprite(BackGroundSprites.BackGrounds background)
    {
        BackGroundSprites backGroundSprites = FindObjectOfType(typeof(BackGroundSprites)) as BackGroundSprites;
        Sprite sprite = backGroundSprites.GetBackgroundSprite(background);
        if (null != sprite)
        {
            backGroundImage.sprite = backGroundSprites.GetBackgroundSprite(background);
        }
    }

    /// <summary>
    /// Opens the settings screen through ConfigManager.
    /// </summary>
    public void Config()
    {
        ConfigManager.instance.Config();
    }
}
