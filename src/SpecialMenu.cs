/*
 * Pre-battle screen for the Special battle. Init fills the status window and skill icons from the
 * next-battle character. ExecSpecial saves to slot 0, then plays the story when the story is at
 * its Special flag, or otherwise prepares and starts the battle directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialMenu : MonoBehaviour {	
	[SerializeField]
	private StatusWindow status;
	[SerializeField]
	private Image[] skillIcons;
	[SerializeField]
	private Button button;
	private GameManager gameManager;

	private DataManager dataManager { get { return DataManager.GetInstance (); } }
	private ParamData paramData { get { return dataManager.paramData; } }
	private BattleData battleData { get { return dataManager.battleData; } }
	private GameData gameData { get { return dataManager.gameData; } }
	private StoryData storyData { get { return dataManager.storyData; } }

	public void ExecSpecial() {
		// バトル前にセーブ
		dataManager.SaveData (0);
		// The button is disabled before branching, so both the story path and the direct battle
		// leave it off.
		button.interactable = false;
		if (storyData.GetCurrentStoryFlag () == StoryFlag.Special) {
			gameManager.Story (false, true, BattleType.Special, 0, null);
		} else {
			// Battle type, background and animation character are all written to battleData before
			// the BattleStart coroutine is started.
			battleData.battleType = BattleType.Special;
			SetBackGround ();
			SetAnimationCharacter ();
			StartCoroutine (gameManager.BattleStart (gameData.nextBattle, false));
		}
	}

	private void SetBackGround() {
		// The Toudai range is tested first, so an index from Toudai to Toudai3 gets Mountain even
		// if it is also at or past SaitouMenHospital. Any other index at or past SaitouMenHospital
		// gets Park, and earlier ones get Doujyou.
		var flagIndex = storyData.GetStoryFlagDataIndex ();
		if (((int)StoryFlagDataIndex.Toudai <= (int)flagIndex) && ((int)StoryFlagDataIndex.Toudai3 >= (int)flagIndex)) {
			battleData.backGround = BackGroundSprites.BackGrounds.Mountain;
		} else if ((int)StoryFlagDataIndex.SaitouMenHospital <= (int)flagIndex) {
			battleData.backGround = BackGroundSprites.BackGrounds.Park;
		} else {
			battleData.backGround = BackGroundSprites.BackGrounds.Doujyou;
		}
	}

	private void SetAnimationCharacter() {
		if (storyData.IsHeroin ()) {
			battleData.animationCharacter = AllCharacterList.HEROIN;
		} else {
			battleData.animationCharacter = AllCharacterList.MATSURIMASK;
		}
	}

	public void Init() {
		AllCharacterList nextBattleCharacter = gameData.nextBattle;
		CharacterParams nextBattleParams = paramData.characterParamsList [(int)nextBattleCharacter];
		status.Reset(nextBattleParams);
		// Unlike the Challenge menu, the image shown here can differ from the character whose
		// stats fill the window.
		SetBossImage ();

		for (int i = 0; i < skillIcons.Length; i++) {
			if (nextBattleParams.skills [i] != null) {
				skillIcons [i].gameObject.SetActive (true);
				Sprite skillIconSprite = Resources.Load<Sprite> (nextBattleParams.skills [i].action.GetIconPath ());
				skillIcons [i].sprite = skillIconSprite;
			} else {
				skillIcons [i].gameObject.SetActive (false);
			}
		}
	}

	private void SetBossImage() {
		// Opponents from GREATMA to SENSEI2 inclusive show their own image. Any other opponent
		// appears as the heroine or the mask character, depending on IsHeroin.
		if (((int)AllCharacterList.GREATMA <= (int)gameData.nextBattle) && ((int)AllCharacterList.SENSEI2 >= (int)gameData.nextBattle)) {
			status.SetBossImage (gameData.nextBattle);
		} else {
			if (storyData.IsHeroin ()) {
				status.SetBossImage (AllCharacterList.HEROIN);
			} else {
				status.SetBossImage (AllCharacterList.MATSURIMASK);
			}
		}
	}

	void Start () {
		gameManager = FindObjectOfType (typeof(GameManager)) as GameManager;
		Init ();
	}
}
