/*
 * Fills a panel with the day count, the weekday indicator, and the next boss's name and normal
 * sprite. The data comes either from the live game or from a numbered save slot. Init and
 * SetCurrentData read the current GameData through the DataManager singleton, while
 * InitWithDataNum reads the GameData inside the loaded SaveData. CharacterSprites is looked up
 * with FindObjectOfType at call time, so an instance must exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataWindow : MonoBehaviour {
	[SerializeField] WeekIndicator weekIndicator;
	[SerializeField] Image bossImage;
	[SerializeField] Text bossNameText;
	[SerializeField] Text daysText;

	CharacterSprites characterSprites;

	DataManager dataManager {
		get {
			return DataManager.GetInstance();
		}
	}

	ParamData paramData {
		get {
			return dataManager.paramData;
		}
	}

	GameData gameData {
		get {
			return dataManager.gameData;
		}
	}

	/// <summary>
	/// Makes the elements visible first; SetCurrentData then sets the name and sprite again along
	/// with the days and weekday.
	/// </summary>
	public void Init() {
		characterSprites = FindObjectOfType( typeof(CharacterSprites) ) as CharacterSprites;

		SetActive( true );

		bossNameText.text = gameData.nextBattle.GetName();
		bossImage.sprite = characterSprites.GetNormalSprite( gameData.nextBattle );

		SetCurrentData();
	}

	/// <summary>
	/// Shows a save slot's data instead of the current game's. The save's boss name is written
	/// last, so it is the name that stays on screen.
	/// </summary>
	public void InitWithDataNum( int dataNum ) {
		SaveData saveData = dataManager.GetLoadData( dataNum );

		GameData saveGameData = saveData.gameData;

		SetActive( true );

		bossNameText.text = gameData.nextBattle.GetName();

		CharacterSprites characterSprites = FindObjectOfType( typeof(CharacterSprites) ) as CharacterSprites;
		bossImage.sprite = characterSprites.GetNormalSprite( saveGameData.nextBattle );

		daysText.text = saveGameData.days.ToString();

		bossNameText.text = saveGameData.nextBattle.GetName();
		weekIndicator.SetWeekDay( saveGameData.weekDay );
	}

	/// <summary>
	/// Toggles only the four data elements, not this GameObject itself.
	/// </summary>
	public void SetActive(  bool flag ) {
		bossImage.gameObject.SetActive( flag );
		bossNameText.gameObject.SetActive( flag );
		daysText.gameObject.SetActive( flag );
		weekIndicator.gameObject.SetActive( flag );
	}

	public void SetCurrentData() {
		characterSprites = FindObjectOfType( typeof(CharacterSprites) ) as CharacterSprites;

		daysText.text				= gameData.days.ToString();
		weekIndicator.SetWeekDay(	gameData.weekDay );
		bossNameText.text 			= gameData.nextBattle.GetName();
		bossImage.sprite 			= characterSprites.GetNormalSprite( gameData.nextBattle );
	}
}
