/*
 * Applies battle changes to the fighters' parameters and keeps their status windows in step. The
 * parameters live in the shared DataManager's BattleData, so every change here writes into that
 * battle state. HP and SP changes and buff/debuff gains go through `CharacterParams` and then
 * refresh the target's StatusWindow. It also picks turn tips and decides knock-down and battle
 * end, with different rules for Challenge battles and other battle types.
 */
using UnityEngine;

public class BattleDataManager : MonoBehaviour {
	private StatusWindowManager statusWindowManager;
	
	/// <summary>
	/// These static properties read the singleton on each access, so they follow whatever data
	/// `DataManager.LoadCurrentData` last put in place.
	/// </summary>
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
	static BattleData battleData {
		get {
			return dataManager.battleData;
		} 
	}
	CharacterParams pcParams { 
		set {
			battleData.pcParams = value;
		}
		get {
			return battleData.pcParams;
		}
	}
	CharacterParams enemyParams { 
		set {
			battleData.enemyParams = value;
		}
		get {
			return battleData.enemyParams;
		}
	}

	void Start () {
		statusWindowManager = FindObjectOfType(typeof(StatusWindowManager)) as StatusWindowManager;
	}
    public CharacterParams GetTargetParams(TargetCharacters target) {
		if (target == TargetCharacters.PC) {
			return pcParams;
		}
		return enemyParams;
	}
	/// <summary>
	/// Enemy HP and SP are refilled to max, but the PC keeps its current HP and SP; only both
	/// sides' gains are cleared.
	/// </summary>
	public void ResetParams() {
		pcParams.ResetParamGain();
		enemyParams.ResetParamGain();
		enemyParams.SetMaxHp();
		enemyParams.SetMaxSp();
	}
	public void ResetPcParams() {
		pcParams.ResetParamGain();
		pcParams.SetMaxHp();
		pcParams.SetMaxSp();
	}

	public void SetBattleWindows() {
		statusWindowManager.SetBattleWindows();
	}
	/// <summary>
	/// `SetHp` receives the raw sum, so any limiting of out-of-range values is left to
	/// CharacterParams. The window is then updated with the resulting HP and its rate.
	/// </summary>
	public void AddHp(TargetCharacters target, int value) {
		StatusWindow window = statusWindowManager.GetWindow(target);
		CharacterParams param = GetTargetParams(target);
		param.SetHp(param.hp + value);
		window.ChangeHp(param.hp,param.GetHpRate());
	}
	public void SubHp(TargetCharacters target, int value) {
		AddHp(target, -value);
	}
	public void AddSp(TargetCharacters target, int value) {
		StatusWindow window = statusWindowManager.GetWindow(target);
		CharacterParams param = GetTargetParams(target);
		param.SetSp(param.sp + value);
		window.ChangeSp(param.sp, param.GetSpRate());
	}
	public void SubSp(TargetCharacters target, int value) {
		AddSp(target, -value);
	}
	public void ResetSp() {
		pcParams.sp = pcParams.maxSp;
		enemyParams.sp = enemyParams.maxSp;
	}
	public int GetSkillSp(TargetCharacters target, ActionList action, int level) {
		CharacterParams param = GetTargetParams(target);
		return param.GetSkillSp(action,level);
	}
	/// <summary>
	/// Lower levels last longer: level 1 keeps 8, level 2 keeps 6, and any other level keeps 4. A
	/// debuff passes a negative level, so `Mathf.Abs` gives it the same duration; for example,
	/// level 2 becomes -2 and still keeps 6.
	/// </summary>
	public void GainSubParam(TargetCharacters target, SubParam subParam, int skillLevel) {
		int count = GetKeepCount(Mathf.Abs(skillLevel));
		StatusWindow window = statusWindowManager.GetWindow(target);
		CharacterParams param = GetTargetParams(target);
		param.SetGainParam(subParam, skillLevel, count);
		window.Reset(param);
	}
	public void DownSubParam(TargetCharacters target, SubParam subParam, int skillLevel) {
		GainSubParam(target, subParam, -skillLevel);
	}
	int GetKeepCount(int skillLevel) {
		if (skillLevel == 1) {
			return 8;
		} else if (skillLevel == 2) {
			return 6;
		}
		return 4;
	}
	public void GainOneTurnGainParam(TargetCharacters target, SubParam subParam, int num) {
		StatusWindow window = statusWindowManager.GetWindow(target);
		CharacterParams param = GetTargetParams(target);
		param.SetOneTurnGainParam(subParam, num);
		window.Reset(param);
	}
	/// <summary>
	/// The cost is compared with the SP sub-parameter rather than the raw `sp` field. An equal
	/// amount, such as a cost of 5 with 5 SP, counts as enough.
	/// </summary>
	public bool CheckEnoughSp(TargetCharacters target, ActionList action, int level) {
		CharacterParams param = GetTargetParams(target);
		int skillSp = param.GetSkillSp(action, level);
		int spNum = param.GetSubParamNum(SubParam.Sp);
		if (spNum < skillSp) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Turn 0 is always Normal. When both sides are at 80% HP or more, the result is Normal. When
	/// both are at 40% or more, the side with more absolute HP decides Advantage or Behind.
	/// Otherwise it gives Last or Pinch. For example, PC at 50% with 60 HP against an enemy at 45%
	/// with 90 HP gives Behind. Equal HP falls through to Normal.
	/// </summary>
	public TurnTips GetTurnTips(int turnCount) {
		int pcHp = pcParams.GetSubParamNum(SubParam.Hp);
		int enemyHp = enemyParams.GetSubParamNum(SubParam.Hp);
		float pcHpRate = pcParams.GetHpRate();
		float enemyHpRate = enemyParams.GetHpRate();
		if (turnCount == 0) {
			return TurnTips.Normal;
		} else if (pcHpRate >= 0.8f && enemyHpRate >= 0.8f) {
			return TurnTips.Normal;
		} else if (pcHpRate >= 0.4f && enemyHpRate >= 0.4f && pcHp > enemyHp) {
			return TurnTips.Advantage;
		} else if (pcHpRate >= 0.4f && enemyHpRate >= 0.4f && pcHp < enemyHp) {
			return TurnTips.Behind;
		} else if (pcHp > enemyHp) {
			return TurnTips.Last;
		} else if (pcHp < enemyHp) {
			return TurnTips.Pinch;
		}
		return TurnTips.Normal;
	}
	public void SetPcParam() {
		this.pcParams = paramData.pcParams; 
	}
	public void SetEnemyParam(EnemySet enemySet) {
		this.enemyParams = enemySet.param;
		statusWindowManager.SetEnemyWindow(enemyParams, enemySet.character);
	}
	/// <summary>
	/// Zero HP always counts as down. The PC also counts as down at 30% HP or less, except in
	/// Challenge battles.
	/// </summary>
	public bool CheckDownFlag(TargetCharacters target) {
		CharacterParams param = GetTargetParams(target);
		if (param.hp == 0) {
			return true;
		}
		if (target == TargetCharacters.PC) {
			return CheckPcDownSpecial();
		}
		return false;
	}
	bool CheckPcDownSpecial() {
		if (battleData.battleType == BattleType.Challenge) {
			return false;
		}
		if (pcParams.GetHpRate() <= 0.3f) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Exactly one of the two checks can apply, since each returns false for the other battle type.
	/// </summary>
	public bool CheckBattleEnd() {
		if (CheckBattleEndSpecial()) {
			return true;
		} 
		if (CheckBattleEndChallenge()) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Outside Challenge battles the fight ends when the PC drops below 30% HP or the enemy reaches
	/// 0 HP.
	/// </summary>
	bool CheckBattleEndSpecial() {
		if (battleData.battleType == BattleType.Challenge) {
			return false;
		}
		float pcHpRate = pcParams.GetHpRate();
		int enemyHp = enemyParams.GetSubParamNum(SubParam.Hp);

		if (pcHpRate < 0.3f) {
			return true;
		}
		if (enemyHp == 0) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Challenge battles end only when either side's raw HP reaches 0 or below.
	/// </summary>
	bool CheckBattleEndChallenge() {
		if (battleData.battleType != BattleType.Challenge) {
			return false;
		}
		if (0 >= pcParams.hp) {
			return true;
		}
		if (0 >= enemyParams.hp) {
			return true;
		}
		return false;
	}
}
