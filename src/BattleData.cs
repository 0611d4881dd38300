/*
 * Holds the serializable state of the current battle: both fighters' parameters, the battle type,
 * the enemy lineup, the results so far, retry values and the background.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BattleData {
	public bool battleFlag;
	public BattleType battleType;
	public CharacterParams pcParams;
	public CharacterParams enemyParams;
	public List<BattleResult> battleResults;
	public List<EnemySet> enemySetList;
	public int enemyNum;
	public AllCharacterList animationCharacter;
	public int retryPcHp;
	public int retryPcSp;	

	public bool gameOverd;

	public BackGroundSprites.BackGrounds backGround;

	public BattleData() {
		this.battleFlag = false;
		this.gameOverd = false;
		// Both retry values start at -1 in a new BattleData.
		this.retryPcHp = -1;
		this.retryPcSp = -1;
	}
	/// <summary>
	/// `PC` returns the player's parameters, and every other target returns the enemy's.
	/// </summary>
	public CharacterParams GetTargetParams(TargetCharacters target) {
		if (target == TargetCharacters.PC) {
			return pcParams;
		}
		return enemyParams;
	}
}
