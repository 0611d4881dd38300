/*
 * Drives the game's screen flow. It creates fresh data for a new game or loads a save slot, then
 * moves between story, battle, training, title, ending and the latter-half purchase screen. Each
 * move instantiates a prefab under sceneObjects or generalCanvas, finds the spawned manager with
 * FindObjectOfType, starts its coroutine and destroys the previous screens after short fixed
 * waits. The game data lives in the DataManager singleton and is reached through the read-only
 * properties. dataReadyFlag decides whether pause and quit write the current game to slot 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Each property goes through DataManager.GetInstance() on every access, so after NewGame or
	/// LoadCurrentData replaces the data objects these return the new ones.
	/// </summary>
	DataManager dataManager {
		get { return DataManager.GetInstance(); }
	}
	ParamData paramData {
		get { return dataManager.paramData; }
	}
	BattleData battleData {
		get { return dataManager.battleData; }
	}
	GameData gameData {
		get { return dataManager.gameData; }
	}
	StoryData storyData {
		get { return dataManager.storyData; }
	}
	TrainingData trainingData {
		get { return dataManager.trainingData; }
	}
	[SerializeField] TitleObject titleObject;
	[SerializeField] TipsManager tipsManager;
	[SerializeField] GameObject sceneObjects;
	[SerializeField] GameObject battleObject;
	[SerializeField] GameObject trainingObject;
	[SerializeField] GameObject storyObject;
	[SerializeField] GameObject endingObject;
	[SerializeField] GameObject payForLatterHalfObject;
	[SerializeField] GameObject generalCanvas;
	[SerializeField] Canvas mainCanvas;
	[SerializeField] public Supporters supporters;
	/// <summary>
	/// These hold the live clones of the prefabs above. They stay null until the matching screen is
	/// built and are checked before each Destroy.
	/// </summary>
	GameObject payForLatterHalfObjectInstance;
	GameObject battleObjectInstance;
	GameObject trainingObjectInstance;
	GameObject storyObjectInstance;
	GameObject endingObjectInstance;
	BattleManager battleManager;
	TrainingManager trainingManager;
	FlagManager flagManager;
	Shutter shutter;
	/// <summary>
	/// Set by NewGame, RunContinue and ExecContinue. Until then, pause and quit write no slot data.
	/// </summary>
	bool dataReadyFlag;
	/// <summary>
	/// Records that the purchase screen was opened from the title, so PaidForLatterHalf returns to
	/// the title instead of training.
	/// </summary>
	bool payForLatterHalfFromTitle;

	// Use this for initialization
	void Start () {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// iOS の場合はホームバー、ステータスバーが表示される前提で設定
			ApplicationChrome.statusBarState = ApplicationChrome.States.VisibleOverContent;
			ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;
		}
		EffectController effectController = FindObjectOfType (typeof(EffectController)) as EffectController;

		// The two values match only for a 3:4 screen, e.g. 1536x2048 gives 512 and 512. In that
		// case the scaler matches height and effects get x-position rate 0.9.
		float width = Screen.width / 3f;
		float height = Screen.height / 4f;
		if (Mathf.Abs (height - width) < 0.1f) {
			CanvasScaler scaler = mainCanvas.GetComponent<CanvasScaler> ();
			scaler.matchWidthOrHeight = 1.0f;
			float xRate = 0.9f;
			effectController.setXPositionRate (xRate);
		}

		// The same check for 1:2 screens, e.g. 1080x2160 gives 120 and 120. Only the effect rate
		// changes here; the scaler keeps its setting.
		width = Screen.width / 9f;
		height = Screen.height / 18f;
		if (Mathf.Abs (height - width) < 0.1) {
			float xRate = 0.9f;
			effectController.setXPositionRate (xRate);
		}

		battleObjectInstance = null;
		dataReadyFlag = false;
		payForLatterHalfFromTitle = false;

		// Shutter and FlagManager are looked up only here, so the transition coroutines below
		// depend on Start having run.
		flagManager = FindObjectOfType (typeof(FlagManager)) as FlagManager;
		shutter = FindObjectOfType (typeof(Shutter)) as Shutter;

		GeneralData.ReadGeneralData ();
	}

	/// <summary>
	/// All five data objects are replaced before anything reads them, then the first story starts
	/// without closing the shutter.
	/// </summary>
	public void NewGame () {
		dataManager.paramData = new ParamData ();
		dataManager.battleData = new BattleData ();
		dataManager.gameData = new GameData ();
		dataManager.storyData = new StoryData ();
		dataManager.trainingData = new TrainingData ();
		paramData.characterParamsList = ParamMaker.GetAllCharacterParams ();
		dataReadyFlag = true;

		battleData.battleType = BattleType.Story;
		// Story reads the battle type and the story file name from storyData.
		Story (false, false, BattleType.Story, 0, null);
	}

	/// <summary>
	/// Coroutine form of ExecContinue that also gates the latter half. A save at story flag index
	/// 39 without the purchase opens the purchase screen and stops there. Otherwise the latter half
	/// is marked as played once the first half is played and paid for.
	/// </summary>
	public IEnumerator RunContinue(int dataNum) {
		dataManager.LoadCurrentData (dataNum);
		dataReadyFlag = true;

		yield return new WaitForSeconds(0.1f);
		if (storyData.storyFlagDataIndex == 39 && !GeneralData.GetInstance().paidForLatterHalf) {
			yield return StartCoroutine(PayForLatterHalf()); // 後編購入画面
			yield return new WaitForSeconds(0.1f);
			yield break;
		}
		if (GeneralData.GetInstance().playedFirstHalf && !GeneralData.GetInstance().playedLatterHalf && GeneralData.GetInstance().paidForLatterHalf) {
			GeneralData.GetInstance().playedLatterHalf = true;
		}

		// A saved battle takes priority over a running story, and training is the fallback when
		// neither flag is set.
		if (battleData.battleFlag) {
			StartCoroutine (BattleStart (gameData.nextBattle, true));
			yield break;
		} else if (storyData.storyRunning) {
			StoryContinue ();
			yield break;
		}

		StartCoroutine(Training (false));
		yield break;
	}

	/// <summary>
	/// Resumes a slot at once, with no wait and no purchase check.
	/// </summary>
	public void ExecContinue(int dataNum) {
		dataManager.LoadCurrentData (dataNum);
		dataReadyFlag = true;

		if (battleData.battleFlag) {
			StartCoroutine (BattleStart (gameData.nextBattle, true));
		} else if (storyData.storyRunning) {
			StoryContinue ();
		} else {
			StartCoroutine(Training (false));
		}
	}

	/// <summary>
	/// Only a pause, once data is ready, saves the game to slot 0. General data is written on both
	/// pause and resume.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus && dataReadyFlag) {
			dataManager.SaveData (0);
		}
		GeneralData.WriteGeneralData();
	}

	void OnApplicationQuit() {
		if (dataReadyFlag) {
			dataManager.SaveData (0);
		}
		GeneralData.WriteGeneralData();
	}

	/// <summary>
	/// Moves to the next enum value, e.g. 3 becomes 4. Once nextBattle is HEROIN it stays there and
	/// specialCleared is not reset.
	/// </summary>
	public void UpdateNextBattle() {
		if (gameData.nextBattle == AllCharacterList.HEROIN) {
			return;
		}
		storyData.specialCleared = false; // ステータスを戻す
		int nextEnemyInt = (int)gameData.nextBattle + 1;
		gameData.nextBattle = (AllCharacterList)nextEnemyInt;
	}

	/// <summary>
	/// The index is converted by its number, so its values line up with AllCharacterList only by
	/// numbering.
	/// </summary>
	public void SetNextBattle(NextBattleIndex index) {
		storyData.specialCleared = false; // ステータスを戻す
		gameData.nextBattle = (AllCharacterList)index;
	}

	/// <summary>
	/// After 0.3 s this removes any story screen and the title's load window, then puts the
	/// purchase prefab on the general canvas. The instance is kept so PaidForLatterHalf or
	/// RunNotPaidLatterHalf can destroy it.
	/// </summary>
	public IEnumerator PayForLatterHalf() {
		yield return new WaitForSeconds (0.3f);
		if (null != storyObjectInstance) {
			Destroy (storyObjectInstance);
		}
		if (titleObject.isShowingLoadDataWindow ()) {
			titleObject.HideLoadDataWindow ();
		}
			
		payForLatterHalfObjectInstance = Instantiate (payForLatterHalfObject, generalCanvas.transform, false);
	}

	public void ExecPayForLatterHalfFromTitle () {
		payForLatterHalfFromTitle = true;
		StartCoroutine (PayForLatterHalfFromTitle ());
	}

	public IEnumerator PayForLatterHalfFromTitle () {
		yield return new WaitForSeconds (0.3f);
		if (null != storyObjectInstance) {
			Destroy (storyObjectInstance);
		}
		titleObject.gameObject.SetActive (false);
		payForLatterHalfObjectInstance = Instantiate (payForLatterHalfObject, generalCanvas.transform, false);
		// Instantiate creates the component in this frame, so it can be found right away and told
		// it was opened from the title.
		PayForLatterHalf latterHalf = FindObjectOfType (typeof(PayForLatterHalf)) as PayForLatterHalf;
		latterHalf.SetTitleFromTitleScene ();
	}

	public void ExecPaidForLatterHalf() {
		StartCoroutine (PaidForLatterHalf ());
	}

	/// <summary>
	/// After the purchase window closes, this returns to the title if the window was opened from
	/// the title or the purchase is still unpaid; otherwise it goes straight into training.
	/// </summary>
	public IEnumerator PaidForLatterHalf() {
		yield return new WaitForSeconds(0.1f);
		Destroy (payForLatterHalfObjectInstance);
		if (payForLatterHalfFromTitle) {
			payForLatterHalfFromTitle = false;
			StartCoroutine (Title (true));
		} else if (!GeneralData.GetInstance().paidForLatterHalf) {
			StartCoroutine (Title (true));
		} else {
			StartCoroutine (Training (false));
		}
		payForLatterHalfFromTitle = false;
	}

	public void NotPaidLatterHalf() {
		payForLatterHalfFromTitle = false;
		StartCoroutine (RunNotPaidLatterHalf());
	}

	/// <summary>
	/// Title closes the shutter and waits 0.5 s before the purchase window is destroyed, so the
	/// window vanishes behind the shutter.
	/// </summary>
	public IEnumerator RunNotPaidLatterHalf() {
		payForLatterHalfFromTitle = false;
		StartCoroutine (Title (true));
		yield return new WaitForSeconds (0.5f);
		Destroy (payForLatterHalfObjectInstance);
	}

	public GameObject getGeneralCanvas() {
		return generalCanvas;
	}
		
	/// <summary>
	/// The loop body runs once because of the break. The shutter stays open when resuming a save.
	/// battleFlag is set before RunBattle, so a save made mid-battle resumes into the battle.
	/// </summary>
	public IEnumerator BattleStart(AllCharacterList character, bool continueFlag) {
		while(true) {
			if (!continueFlag) {
				shutter.Close ();
			}
			yield return new WaitForSeconds (0.5f);

			tipsManager.SetTipsVisible (true);
			tipsManager.HideText ();

			yield return new WaitForSeconds (0.1f);

			battleObjectInstance = Instantiate (battleObject);
			battleObjectInstance.transform.SetParent(sceneObjects.transform, false);

			yield return new WaitForSeconds (0.1f);

			battleManager = FindObjectOfType (typeof(BattleManager)) as BattleManager;

			yield return new WaitForSeconds (0.1f);

			battleData.battleFlag = true;
			StartCoroutine (battleManager.RunBattle (character, continueFlag));

			// Old screens are destroyed only after the battle screen exists, so the view is never
			// left empty.
			if (null != trainingObjectInstance) {
				Destroy(trainingObjectInstance);
			}
			if (null != storyObjectInstance) {
				Destroy(storyObjectInstance);
			}
			break;
		}
	}

	/// <summary>
	/// On Monday with the Monday story flag, the player goes through a training screen into the
	/// story; otherwise training is shown. A trainingRunning value of true reuses the existing
	/// trainingManager instead of building a new screen.
	/// </summary>
	public IEnumerator Training(bool trainingRunning) {
		// A slot loaded from the data menu replaces the running training screen.
		if (!trainingRunning && null != trainingObjectInstance) {
			Destroy (trainingObjectInstance);
		}
		if (gameData.weekDay == WeekDay.Mon && storyData.GetCurrentStoryFlag() == StoryFlag.Monday) {
			yield return StartCoroutine (EnumTrainingToStory(trainingRunning));
		} else {
			yield return StartCoroutine (EnumTrainingToTraining(trainingRunning));			
		}
	}
	/// <summary>
	/// Builds training or restarts the running one, plays the level-up effect and opens the
	/// shutter. It then clears the story and battle screens.
	/// </summary>
	IEnumerator EnumTrainingToStory(bool trainingRunning) {
		if (!trainingRunning) {
			SoundManager.instance.PlayBGM (BgmList.Training);
			trainingObjectInstance = Instantiate (trainingObject);
			trainingObjectInstance.transform.SetParent(sceneObjects.transform, false);

			yield return new WaitForSeconds (0.1f);

			trainingManager = FindObjectOfType (typeof(TrainingManager)) as TrainingManager;

			yield return new WaitForSeconds (0.2f);

			EffectController effectController = FindObjectOfType (typeof(EffectController)) as EffectController;
			effectController.PlayTrainingEffect (BattleEffect.WormUpLevelUp);
			trainingManager.StartTraining ();
			shutter.Open ();
		} else {
			trainingManager.StartTraining ();
		}

		if (null != storyObjectInstance) {
			Destroy(storyObjectInstance);
		}
		if (null != battleObjectInstance) {
			Destroy (battleObjectInstance);
		}

		yield return new WaitForSeconds (0.5f);

		// closeShutter is true here, so 0.5 s later the shutter closes again over training while
		// the story loads.
		Story (false, true);
	}
	IEnumerator EnumTrainingToTraining(bool trainingRunning) {
		if (!trainingRunning) {
			if (storyData.IsHeroin ()) {
				tipsManager.HideText ();
			} else {
				tipsManager.SetTipsVisible (false);
			}
			SoundManager.instance.PlayBGM (BgmList.Training);
			trainingObjectInstance = Instantiate (trainingObject);
			trainingObjectInstance.transform.SetParent(sceneObjects.transform, false);

			yield return new WaitForSeconds (0.1f);

			trainingManager = FindObjectOfType (typeof(TrainingManager)) as TrainingManager;
			yield return new WaitForSeconds (0.3f);

			trainingManager.StartTraining ();
			// On Saturday at story index m7 this ends right after StartTraining. The shutter stays
			// closed and old story or battle screens are not destroyed here.
			if (storyData.storyFlagDataIndex == (int)StoryFlagDataIndex.m7 && gameData.weekDay == WeekDay.Sat) {
				yield break;
			}
			shutter.Open ();
		} else {
			trainingManager.StartTraining ();
		}

		yield return new WaitForSeconds (0.3f);

		if (null != storyObjectInstance) {
			Destroy(storyObjectInstance);
		}
		if (null != battleObjectInstance) {
			Destroy (battleObjectInstance);
		}
	}

	/// <summary>
	/// Destroys the current story at once, then builds the new one through EnumStory. title is
	/// passed on to StoryManager.RunStory.
	/// </summary>
	public void RunStory(bool fromBattle, bool closeShutter = true, BattleType battleType = BattleType.Story, string title = "", int index = 0, List<TrainingMenu> trainingSchedule = null) {
		if (storyObjectInstance != null) {
			Destroy (storyObjectInstance);
		}

		StartCoroutine (EnumStory(fromBattle, closeShutter, battleType, title, index, trainingSchedule));
	}
	/// <summary>
	/// Hides tips and the status window and builds the story prefab. It then starts
	/// StoryManager.RunStory and, 0.1 s later, removes the battle and training screens.
	/// </summary>
	public IEnumerator EnumStory(bool fromBattle, bool closeShutter = true, BattleType battleType = BattleType.Story, string title = "", int index = 0, List<TrainingMenu> trainingSchedule = null) {
		while (true) {
			if (closeShutter) {
				shutter.Close ();
			}
			yield return new WaitForSeconds (0.5f);

			if (null != storyObjectInstance) {
				Destroy (storyObjectInstance);
			}

			// HideText does work only when IsHeroin holds, so the typed tip is cleared just in
			// that case before the panel is hidden.
			if (storyData.IsHeroin ()) {
				tipsManager.HideText ();
			}
			tipsManager.SetTipsVisible (false);

			yield return new WaitForSeconds (0.1f);

			StatusWindowManager statusWindowManager = FindObjectOfType (typeof(StatusWindowManager)) as StatusWindowManager;
			statusWindowManager.SetWindowVisible (false);

			storyObjectInstance = Instantiate (storyObject);
			storyObjectInstance.transform.SetParent(sceneObjects.transform, false);

			StoryManager storyManager = FindObjectOfType (typeof(StoryManager)) as StoryManager;
			StartCoroutine(storyManager.RunStory (title, battleType, fromBattle, index));

			yield return new WaitForSeconds (0.1f);

			if (null != battleObjectInstance) {
				Destroy (battleObjectInstance);
			}
			if (null != trainingObjectInstance) {
				Destroy (trainingObjectInstance);
			}
			break;
		}
	}
	public void Story(bool fromBattle, bool closeShutter = false, BattleType battleType = BattleType.Story, int index = 0, List<TrainingMenu> trainingMenu = null) {
		StartCoroutine (EnumStory(fromBattle, closeShutter, storyData.storyBattleType, storyData.GetStoryFileName (), index, trainingMenu));
	}

	/// <summary>
	/// Resumes the saved story at storyData.storyIndex with the saved training schedule, without
	/// closing the shutter.
	/// </summary>
	public void StoryContinue() {
		StartCoroutine (EnumStory (false, false, storyData.storyBattleType, storyData.GetStoryFileName (), storyData.storyIndex, trainingData.trainingSchedule));
	}

	public IEnumerator Title(bool closeShutter = true) {
		if (closeShutter) {
			shutter.Close ();
			yield return new WaitForSeconds (0.5f);
		}

		// 必ずタイトルは最前面
		titleObject.gameObject.SetActive (true);
		titleObject.GotoTitle ();

		yield return new WaitForSeconds (0.5f);

		// All four screen instances go 0.5 s after the title is shown, so the title already covers
		// them.
		if (null != battleObjectInstance) {
			Destroy (battleObjectInstance);
		}
		if (null != trainingObjectInstance) {
			Destroy (trainingObjectInstance);
		}
		if (null != storyObjectInstance) {
			Destroy (storyObjectInstance);
		}
		if (null != endingObjectInstance) {
			Destroy (endingObjectInstance);
		}
	}

	/// <summary>
	/// Builds the ending without closing the shutter. Only the story screen is removed; training
	/// and battle instances are left as they are.
	/// </summary>
	public IEnumerator Ending() {
		endingObjectInstance = Instantiate (endingObject);
		endingObjectInstance.transform.SetParent(sceneObjects.transform, false);

		Ending ending = FindObjectOfType (typeof(Ending)) as Ending;
		StartCoroutine (ending.RunEnding ());

		if (null != storyObjectInstance) {
			Destroy(storyObjectInstance);
		}
		yield break;
	}
}
