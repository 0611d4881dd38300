/*
 * Picks a random character for an ordinary fight.
 */
using UnityEngine;

public class CharacterGetter : MonoBehaviour {
	
	static DataManager dataManager {
		get {
			return DataManager.GetInstance();
		}
	}
	static ParamData paramData {
		get {
			return dataManager.paramData;
		} 
	}
	public static AllCharacterList GetRandomZako() {
		// Unity's integer `Random.Range` excludes its upper bound, so this returns one of the enum
		// values 1 to 4.
		int id = Random.Range(1, 5);
		return (AllCharacterList)id;
	}
}
