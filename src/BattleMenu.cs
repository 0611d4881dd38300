/*
 * Pre-battle screen for the Challenge battle. Start finds the GameManager and calls Init, which
 * fills the status window and skill icons from the parameters of the character stored as the next
 * battle. ExecBattle saves to slot 0, the slot the title screen's Continue resumes, and marks the
 * battle as a Challenge.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMenu : MonoBehaviour {	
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

	/// <summary>
	/// Only a Challenge story flag disables the button and hands control to the story. Otherwise
	/// just the save and the battle type are set.
	/// </summary>
	public void ExecBattle() {
		// バトル前にセーブ
		dataManager.SaveData (0);
		battleData.battleType = BattleType.Challenge;
		if (storyData.GetCurrentStoryFlag () == StoryFlag.Challenge) {
			button.interactable = false;
			gameManager.Story (false, true, BattleType.Challenge, 0, null);
		}
	}

	public void Init() {
		AllCharacterList nextBattleCharacter = gameData.nextBattle;
		CharacterParams nextBattleParams = paramData.characterParamsList [(int)nextBattleCharacter];
		status.Reset(nextBattleParams);
		status.SetBossImage (nextBattleCharacter);

		// Icon i mirrors skill slot i, so skills needs at least as many entries as skillIcons. A
		// null slot hides its icon.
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

	void Start () {
		gameManager = FindObjectOfType (typeof(GameManager)) as GameManager;
		Init ();
	}
}
