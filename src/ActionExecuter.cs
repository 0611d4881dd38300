/*
 * Plays out battle actions as Unity coroutines, pairing animation, effect and sound timing with
 * the stat changes made through BattleDataManager. EnumRunAction takes queued ActionExecData
 * entries in key order, checks SP, and dispatches on action type to the attack, defence,
 * buff/debuff or charge coroutines. Attack variants first build an AttackData, which settles
 * strike count, misses and per-strike damage up front. The coroutines then only replay those
 * numbers, subtract HP strike by strike, and finish through EnumAttackEnd, which shows knockdown
 * and the total damage. The scene objects it relies on are looked up once in Start, so they must
 * exist before any action runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionExecuter : MonoBehaviour {

	/// <summary>
	/// Shows the total damage at the end of an attack; it is assigned in the Unity inspector rather
	/// than looked up in Start.
	/// </summary>
	[SerializeField] Numbers damageNumbers;

	private EffectController effectController;

	private CharacterBaseManager characterBaseManager;

	private BattleDataManager battleDataManager;

	/// <summary>
	/// Re-reads the DataManager singleton on every access, so battleData, pcParams and enemyParams
	/// follow whatever instance is current.
	/// </summary>
	private DataManager dataManager
	{
		get { return DataManager.GetInstance(); }
	}

	private BattleData battleData
	{
		get { return dataManager.battleData; }
	}

	private CharacterParams pcParams
	{
		get { return battleData.pcParams; }
	}

	private CharacterParams enemyParams
	{
		get { return battleData.enemyParams; }
	}

	/// <summary>
	/// Each lookup runs once; if an object is absent from the scene, the field stays null and later
	/// calls through it throw a NullReferenceException.
	/// </summary>
	void Start () {
		effectController       = FindObjectOfType(typeof(EffectController)) as EffectController;
		characterBaseManager   = FindObjectOfType(typeof(CharacterBaseManager)) as CharacterBaseManager;
		battleDataManager      = FindObjectOfType(typeof(BattleDataManager)) as BattleDataManager;
	}

	private void PlayEffect(BattleEffect effect,TargetCharacters actor){
		effectController.PlayBattleEffect (effect, actor);
	}

	private void PlaySE(SeBattleList se){
		SoundManager.instance.PlaySE (se);
	}

	/// <summary>
	/// Both shutter phases wait for the matching CharacterBaseManager coroutine to finish before
	/// returning.
	/// </summary>
	public IEnumerator BattleStartBeforeShutter(){
		yield return StartCoroutine(characterBaseManager.BattleStartBeforeShutter());
	}

	public IEnumerator BattleStartAfterShutter(){
		yield return StartCoroutine(characterBaseManager.BattleStartAfterShutter());
	}

	public void SetPcBaseCharacter(){
		characterBaseManager.SetPc (AllCharacterList.PC);
	}

	public void SetEnemyBaseCharacter(AllCharacterList character){
		characterBaseManager.SetEnemy (character);
	}

	public void PlayPc(BattleAnimation animation){
		characterBaseManager.PlayPc (animation);
	}
	public void PlayEnemy(BattleAnimation animation){
		characterBaseManager.PlayEnemy (animation);
	}

	public void PlayCheer(){
		characterBaseManager.PlayCheer ();
	}

	public void AnimationAllDefault(){
		characterBaseManager.AllDefault ();
	}

	/// <summary>
	/// Precondition: the list must hold at least one entry, since Values[0] is read before any
	/// count check. Entries run lowest key first. Each entry is removed only after it has run, and
	/// if the battle ends partway through, the remaining entries stay in the list.
	/// </summary>
	public IEnumerator EnumRunAction(SortedList<int,ActionExecData> actionDataList){
		while(true){
			ActionExecData data = actionDataList.Values[0];
			ActionList action = data.action;

			//SPの判定
			bool spCheckResult = battleDataManager.CheckEnoughSp(data.actor, action, data.level);

			//SPが足りなければNone
			if(!spCheckResult){
				// Only the local copy is replaced; dispatch below goes by this value, while the
				// handlers still receive data with its original action.
				action = ActionList.None;
			}

			//行動の実行
			ActionType type = action.GetActionType();
			if(ActionType.Attack == type)
			{
				yield return StartCoroutine(EnumAttackCoroutine(data));
			}

			if(ActionType.Diffence == type)
			{
				yield return StartCoroutine(EnumDiffence(data.actor));
			}

			if(ActionType.Gain == type)
			{
				yield return StartCoroutine(EnumParamSkill(data, data.level));
			}

			// Debuffs share EnumParamSkill with buffs; that coroutine checks the action type again
			// to choose GainSubParam or RunParamDown.
			if(ActionType.Down == type)
			{
				yield return StartCoroutine(EnumParamSkill(data, data.level));
			}

			if(ActionType.Charge == type)
			{
				yield return StartCoroutine(EnumChargeSkill(data));
			}

			// The end check comes after this pause, so an action that ends the battle keeps its
			// entry at index 0.
			yield return new WaitForSeconds(0.1f);

			if(battleDataManager.CheckBattleEnd())
			{
				yield break;
			}

			actionDataList.RemoveAt(0);

			//アクション実行リストが空になったら抜ける
			if(actionDataList.Count == 0)
			{
				yield break;
			}

		}
	}

	/// <summary>
	/// Plays the guard pose and grants a one-turn Armor gain of 1 to the defender. It spends no SP
	/// because it does not go through RunSkill.
	/// </summary>
	private IEnumerator EnumDiffence(TargetCharacters actor){
		BattleCharacterBase actorBase = characterBaseManager.GetBase (actor);

		actorBase.Play(BattleAnimation.Diffence);

		battleDataManager.GainOneTurnGainParam (actor, SubParam.Armor, 1);

		yield return new WaitForSeconds (0.2f);
	}

	/// <summary>
	/// Shared skill lead-in: skill pose, a coloured aura chosen from the action's judge parameter,
	/// an optional sound, then the SP deduction. SP is taken here, so every action routed through
	/// RunSkill pays its cost, while a plain NormalAttack never does. Its waits add up to 0.65 s.
	/// </summary>
	private IEnumerator RunSkill(TargetCharacters actor, ActionList action, bool seFlag, int level){
		BattleCharacterBase actorBase = characterBaseManager.GetBase (actor);

		actorBase.Play (BattleAnimation.Skill);

		yield return new WaitForSeconds (0.1f);

		PlaySkillEffect (action.GetJudgeParam (), actor);

		if (seFlag) {
			SoundManager.instance.PlaySE (SeBattleList.Skill);
		}

		// The cost is recomputed from actor, action and level at spend time, the same inputs
		// CheckEnoughSp received earlier.
		int sp = battleDataManager.GetSkillSp (actor, action, level);

		battleDataManager.SubSp(actor, sp);

		yield return new WaitForSeconds (0.3f);

		actorBase.Play (BattleAnimation.Default);
		yield return new WaitForSeconds (0.25f);

	}

	/// <summary>
	/// Maps each main parameter to one colour; any other value plays no effect.
	/// </summary>
	private void PlaySkillEffect(MainParam param, TargetCharacters actor){
		switch(param){
		case MainParam.Power:
			PlayEffect(BattleEffect.SkillRed, actor);
			break;
		case MainParam.Tec:
			PlayEffect(BattleEffect.SkillGreen, actor);
			break;
		case MainParam.Speed:
			PlayEffect(BattleEffect.SkillBlue, actor);
			break;
		case MainParam.Tough:
			PlayEffect (BattleEffect.SkillYellow, actor);
			break;
		case MainParam.Mental:
			PlayEffect (BattleEffect.SkillCyan, actor);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Effect, sound and HP gain happen in the same frame with no wait; RecoverSp below does the
	/// same for SP, and callers supply any pause.
	/// </summary>
	private void RecoverHp(TargetCharacters target, int recoverNum){
		effectController.PlayBattleEffect (BattleEffect.HpRecover, target);
		SoundManager.instance.PlaySE (SeBattleList.HpRecover);
		battleDataManager.AddHp (target, recoverNum);
	}

	private void RecoverSp(TargetCharacters target, int recoverNum){
		effectController.PlayBattleEffect (BattleEffect.SpRecover, target);
		SoundManager.instance.PlaySE (SeBattleList.SpRecover);
		battleDataManager.AddSp (target, recoverNum);
	}

	/// <summary>
	/// AttackData is built first, which fixes hits and damages before any animation starts; the
	/// coroutine is then picked by action. SpAttack reuses the damage-attack sequence with a flag
	/// that swaps the sound and adds an SP drain.
	/// </summary>
	private IEnumerator EnumAttackCoroutine(ActionExecData execData){

		CharacterParams actorParams = battleDataManager.GetTargetParams (execData.actor);
		CharacterParams targetParams = battleDataManager.GetTargetParams (execData.target);

		AttackData attackData = new AttackData (execData, actorParams, targetParams, characterBaseManager);

		IEnumerator coroutine = null;

		if (ActionList.NormalAttack == execData.action) {
			coroutine = EnumAttacks (attackData);
		}

		if (ActionList.DamageAttack == execData.action) {
			coroutine = EnumDamageAttacks (attackData);
		}

		if (ActionList.RushAttack == execData.action) {
			coroutine = EnumRushAttacks (attackData);
		}

		if (ActionList.CriticalAttack == execData.action) {
			coroutine = EnumCriticalAttacks (attackData);
		}

		if (ActionList.SpAttack == execData.action) {
			coroutine = EnumDamageAttacks (attackData, true);
		}

		yield return StartCoroutine (coroutine);
	}

	/// <summary>
	/// Plain attack: no skill lead-in and no SP spend, and the swings alternate between two
	/// animations.
	/// </summary>
	private IEnumerator EnumAttacks(AttackData attackData){
		attackData.PlayActor (BattleAnimation.Forward);

		yield return new WaitForSeconds (0.05f);

		for (int attackCountIndex = 0; attackCountIndex < attackData.attackCount; attackCountIndex ++) {
			yield return StartCoroutine (EnumAttackOnce (attackData, attackCountIndex));
		}

		yield return StartCoroutine (EnumAttackEnd (attackData));
	}

	private IEnumerator EnumAttackOnce(AttackData attackData, int attackCountIndex){
		// Even indices use Attack1 and odd indices use Attack2, so three swings play 1, 2, 1.
		if (attackCountIndex % 2 != 0) {
			attackData.PlayActor (BattleAnimation.Attack2);
		}
		if (attackCountIndex % 2 == 0) {
			attackData.PlayActor (BattleAnimation.Attack1);
		}


		// Misses are the first avoidCount indices (see AttackData.isHit), so with 4 swings and 1
		// miss the target guards first and then takes three hits.
		if (attackData.isHit(attackCountIndex)) {
			yield return StartCoroutine (EnumHitAttack (attackData, attackCountIndex));
		} else {
			yield return StartCoroutine (EnumGuard (attackData));
		}

	}

	private IEnumerator EnumHitAttack(AttackData attackData, int attackCountIndex){
		attackData.targetBase.Play (BattleAnimation.Damage);

		if (attackCountIndex % 2 != 0) {
			SoundManager.instance.PlaySE (SeBattleList.Attack2);
		}
		if (attackCountIndex % 2 == 0) {
			SoundManager.instance.PlaySE (SeBattleList.Attack1);
		}

		PlayEffect (BattleEffect.Attack, attackData.actor);
		yield return new WaitForSeconds (0.02f);

		// HP is taken per swing from the precomputed table; a hit that armor cancels subtracts 0.
		battleDataManager.SubHp (attackData.target, attackData.damages [attackCountIndex]);

		yield return new WaitForSeconds (0.18f);
		attackData.targetBase.Play (BattleAnimation.Default);

	}

	/// <summary>
	/// Critical attack: skill lead-in, a 0.8 s wind-up, then one strike per level. AttackData has
	/// already given it +2 hit rate and halved the target's armor.
	/// </summary>
	private IEnumerator EnumCriticalAttacks(AttackData attackData){
		yield return StartCoroutine(RunSkill(attackData.actor, ActionList.CriticalAttack, true, attackData.level));
		attackData.PlayActor (BattleAnimation.CriticalAttack);

		yield return new WaitForSeconds (0.8f);

		for (int attackCountIndex = 0; attackCountIndex < attackData.attackCount; attackCountIndex ++) {
			yield return StartCoroutine (EnumCriticalAttackOnce (attackData, attackCountIndex));
		}

		yield return StartCoroutine (EnumAttackEnd (attackData));
	}

	private IEnumerator EnumCriticalAttackOnce(AttackData attackData, int attackCountIndex){
		PlayEffect (BattleEffect.AttackGreen, attackData.actor);

		if(attackData.isHit(attackCountIndex)){
			yield return StartCoroutine (EnumHitCriticalAttack (attackData, attackCountIndex));
		} else {
			yield return StartCoroutine (EnumGuard (attackData));
		}
	}

	private IEnumerator EnumHitCriticalAttack(AttackData attackData, int attackCountIndex){
		attackData.targetBase.Play (BattleAnimation.Damage);

		// The last strike gets the finishing sound: with attackCount 3, indices 0 and 1 play
		// CritAttack and index 2 plays CritAttackFin.
		if (attackCountIndex + 1 != attackData.attackCount) {
			PlaySE (SeBattleList.CritAttack);
		}

		if (attackCountIndex + 1 == attackData.attackCount) {
			PlaySE (SeBattleList.CritAttackFin);
		}

		//少し間をあける
		yield return new WaitForSeconds (0.02f);

		battleDataManager.SubHp(attackData.target, attackData.damages [attackCountIndex]);

		yield return new WaitForSeconds (0.28f);	
	}

	/// <summary>
	/// Shared by DamageAttack and SpAttack; spAttack only changes the sound and adds the SP drain
	/// in EnumHitDamageAttack. EnumAttackEnd gets paramDown false, so the damage total is shown.
	/// </summary>
	private IEnumerator EnumDamageAttacks(AttackData attackData, bool spAttack=false){
		yield return StartCoroutine (RunSkill (attackData.actor, attackData.action, true, attackData.level));
		attackData.PlayActor (BattleAnimation.DamageAttackForward);

		yield return new WaitForSeconds (0.5f);

		for (int attackCountIndex = 0; attackCountIndex < attackData.attackCount; attackCountIndex ++) {
			yield return StartCoroutine (EnumDamageAttackOnce (attackData, attackCountIndex, spAttack));
		}

		yield return new WaitForSeconds (0.5f);

		yield return StartCoroutine (EnumAttackEnd (attackData, false));
	}

	private IEnumerator EnumDamageAttackOnce(AttackData attackData, int attackCountIndex, bool spAttack){
		// Started without waiting, so the swing animation runs alongside the hit handling below.
		StartCoroutine (PlayActorAnimationDamageAttack (attackData, attackCountIndex, spAttack));

		// On the final strike this wait matches the 0.23 s inside PlayActorAnimationDamageAttack,
		// so the damage lands as the large effect appears.
		if (attackData.attackCount == attackCountIndex + 1) {
			yield return new WaitForSeconds (0.23f);
		}

		if (attackData.isHit (attackCountIndex)) {
			//ヒット時
			yield return StartCoroutine (EnumHitDamageAttack (attackData, attackCountIndex, spAttack));

		} else {
			//ガード時
			yield return StartCoroutine (EnumGuard (attackData));
		}

		yield return new WaitForSeconds (0.05f);
	}

	/// <summary>
	/// Chooses the swing by position: the last strike gets DamageAttack3 with the large red effect,
	/// the second strike gets DamageAttack2, and all others get DamageAttack1. With attackCount 2
	/// the second strike is also the last, so it gets DamageAttack3; with 3 strikes the order is 1,
	/// 2, 3.
	/// </summary>
	private IEnumerator PlayActorAnimationDamageAttack(AttackData attackData, int attackCountIndex, bool spAttack){
		if (attackData.attackCount == attackCountIndex + 1) {
			attackData.PlayActor (BattleAnimation.DamageAttack3);
			yield return new WaitForSeconds (0.23f);
			PlayEffect (BattleEffect.AttackRedLarge, attackData.actor);
		} else if (attackCountIndex + 1 == 2) {
			PlayEffect (BattleEffect.AttackRed, attackData.actor);
			attackData.PlayActor (BattleAnimation.DamageAttack2);
		} else {
			PlayEffect (BattleEffect.AttackRed, attackData.actor);
			attackData.PlayActor (BattleAnimation.DamageAttack1);
		}

		if (spAttack) {
			SoundManager.instance.PlaySE (SeBattleList.ParamDown);				
		} else {
			SoundManager.instance.PlaySE (SeBattleList.DamageAttackFin);
		}
	}

	private IEnumerator EnumHitDamageAttack(AttackData attackData, int attackCountIndex, bool spAttack){

		attackData.targetBase.Play (BattleAnimation.Damage);

		//少し間をあける
		yield return new WaitForSeconds (0.02f);

		battleDataManager.SubHp(attackData.target, attackData.damages [attackCountIndex]);

		if (spAttack) {
			// The SP drain is a third of that hit's damage, using integer division: a 10-damage
			// hit removes 3 SP, and hits under 3 remove none.
			battleDataManager.SubSp(attackData.target, attackData.damages [attackCountIndex] / 3);
		}

		yield return new WaitForSeconds (0.2f);
	}

	/// <summary>
	/// Rush: five strikes per level at 0.7 times damage, with the rush pose replayed every fifth
	/// strike.
	/// </summary>
	private IEnumerator EnumRushAttacks(AttackData attackData){
		yield return StartCoroutine (RunSkill (attackData.actor, attackData.action, true, attackData.level));
		attackData.PlayActor (BattleAnimation.RushAttackForward);

		yield return new WaitForSeconds (0.1f);

		// Reset so the target's Damage pose starts only once across the whole rush instead of
		// restarting on every hit.
		attackData.playingDamage = false;

		for (int attackCountIndex = 0; attackCountIndex < attackData.attackCount; attackCountIndex ++) {
			yield return StartCoroutine (EnumRushAttackOnce (attackData, attackCountIndex));
		}

		yield return new WaitForSeconds (0.1f);

		yield return StartCoroutine (EnumAttackEnd (attackData));
	}

	private IEnumerator EnumRushAttackOnce(AttackData attackData, int attackCountIndex){
		// Indices 0, 5, 10 and so on restart the rush pose, effect and sound, giving one burst per
		// level.
		if (attackCountIndex % 5 == 0) {
			attackData.PlayActor (BattleAnimation.RushAttack);
			PlayEffect (BattleEffect.AttackBlue, attackData.actor);
			yield return new WaitForSeconds (0.05f);
			SoundManager.instance.PlaySE (SeBattleList.RushAttack);
		}

		if (attackData.isHit (attackCountIndex)) {
			if (!attackData.playingDamage) {
				attackData.playingDamage = true;
				attackData.targetBase.Play (BattleAnimation.Damage);
			}

			battleDataManager.SubHp (attackData.target, attackData.damages [attackCountIndex]);
			yield return new WaitForSeconds (0.1f);
		} else {
			yield return EnumGuard (attackData);
		}
	}

	/// <summary>
	/// Guard pose, sound and effect on the target, then a pause whose length depends on the attack
	/// kind; any other action gets no pause.
	/// </summary>
	private IEnumerator EnumGuard(AttackData data){
		data.targetBase.Play (BattleAnimation.Guard);
		PlaySE (SeBattleList.Guard);
		PlayEffect (BattleEffect.Guard, data.target);

		if (ActionList.NormalAttack == data.action) {
			yield return new WaitForSeconds (0.3f);
		}
		if (ActionList.DamageAttack == data.action) {
			yield return new WaitForSeconds (0.2f);
		}
		if (ActionList.CriticalAttack == data.action) {
			yield return new WaitForSeconds (0.3f);
		}
		if (ActionList.RushAttack == data.action) {
			yield return new WaitForSeconds (0.15f);
		}
		if (ActionList.SpAttack == data.action) {
			yield return new WaitForSeconds (0.2f);
		}
	}

	/// <summary>
	/// Common wrap-up: the target returns to default, knockdown is checked and the actor retreats.
	/// Then, unless paramDown is set, the attack's totalDamage is shown for 0.7 s. RunParamDown
	/// passes true because it deals no damage.
	/// </summary>
	private IEnumerator EnumAttackEnd(AttackData data, bool paramDown = false){
		data.targetBase.Play (BattleAnimation.Default);

		yield return new WaitForSeconds (0.05f);

		yield return StartCoroutine (EnumDown (data.target));

		data.actorBase.Play (BattleAnimation.Back);

		yield return new WaitForSeconds (0.05f);

		data.actorBase.Play (BattleAnimation.Default);

		yield return new WaitForSeconds (0.2f);

		if (!paramDown) {
			damageNumbers.ShowNumbers (data.totalDamage, data.target);
			yield return new WaitForSeconds (0.7f);			
		}
	}

	/// <summary>
	/// RunSkill is started but not awaited, so SP is spent and the skill pose plays while the
	/// recovery happens at once. The 0.5 s wait here is shorter than RunSkill's 0.65 s, so its
	/// return to the Default pose completes after this coroutine has finished.
	/// </summary>
	private IEnumerator EnumChargeSkill(ActionExecData data){
		StartCoroutine(RunSkill(data.actor, data.action, false, data.level));

		CharacterParams actorParams = battleDataManager.GetTargetParams (data.actor);

		float skillLevel = (float)data.level;

		if (ActionList.HpCharge == data.action) {
			//HPチャージスキル
			float maxHp = (float)actorParams.maxHp;

			// HP restored is 8% of max HP per level, truncated: level 3 with 200 max HP gives 200
			// * 0.24 = 48.
			int recoverHp = (int)(maxHp * (skillLevel * 0.08f));

			RecoverHp (data.actor, recoverHp);
		} else if (ActionList.SpCharge == data.action) {
			//SPチャージスキル
			float maxSp = (float)actorParams.maxSp;
			// SP restored is 50% of max SP plus 10% per level: level 2 with 50 max SP gives 50 *
			// 0.7 = 35.
			float spRate = skillLevel * 0.1f + 0.5f;

			int recoverSp = (int)(maxSp * spRate);

			RecoverSp (data.actor, recoverSp);
		}

		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// The loop body runs at most once. It exits at once if the target is not down; otherwise it
	/// plays Down for 2 s and leaves the target in DownRunning.
	/// </summary>
	private IEnumerator EnumDown(TargetCharacters target){
		BattleCharacterBase targetBase = characterBaseManager.GetBase (target);

		while (true) {
			bool downFlag = battleDataManager.CheckDownFlag (target);

			if (!downFlag) {
				yield break;
			}

			yield return new WaitForSeconds (0.5f);
			targetBase.Play (BattleAnimation.Down);

			SoundManager.instance.PlaySE (SeBattleList.Down);

			yield return new WaitForSeconds (2.0f);
			targetBase.Play (BattleAnimation.DownRunning);

			yield break;
		}
	}

	/// <summary>
	/// skillLevel sets the size of the buff or debuff, while RunSkill uses data.level for the SP
	/// cost; EnumRunAction passes the same value for both.
	/// </summary>
	private IEnumerator EnumParamSkill(ActionExecData data, int skillLevel){
		//変化させる副能力
		SubParam targetSubParam = data.action.GetEffectSubParam ();

		yield return StartCoroutine(RunSkill(data.actor, data.action, true, data.level));

		if(data.action.GetActionType() == ActionType.Gain){
			//バフスキル
			battleDataManager.GainSubParam (data.actor, targetSubParam, skillLevel);
		} else {
			yield return StartCoroutine(RunParamDown(data, skillLevel));
		}
	}

	/// <summary>
	/// Uses the light AttackData constructor only to get the two character bases. Nothing is rolled
	/// and no damage is dealt, and EnumAttackEnd is told paramDown so no number is shown.
	/// </summary>
	private IEnumerator RunParamDown(ActionExecData data, int skillLevel){
		AttackData attackData = new AttackData (data, characterBaseManager);
		SubParam targetSubParam = data.action.GetEffectSubParam ();

		attackData.actorBase.Play (BattleAnimation.DamageAttackForward);

		yield return new WaitForSeconds (0.5f);

		attackData.actorBase.Play (BattleAnimation.DamageAttack3);

		yield return new WaitForSeconds (0.23f);

		SoundManager.instance.PlaySE (SeBattleList.ParamDown);

		//呪文エフェクト発動
		PlayParamDownEffect (targetSubParam, data.actor);

		yield return new WaitForSeconds (0.05f);

		attackData.targetBase.Play (BattleAnimation.Damage);

		//少し間をあける
		yield return new WaitForSeconds (0.02f);

		// The debuff lands on data.target, whereas the buff branch in EnumParamSkill applies to
		// data.actor.
		battleDataManager.DownSubParam(data.target, targetSubParam, skillLevel);

		yield return new WaitForSeconds (0.7f);

		yield return StartCoroutine(EnumAttackEnd(attackData, true));
	}

	/// <summary>
	/// The colour follows the lowered sub-parameter; any other sub-parameter plays no effect.
	/// </summary>
	private void PlayParamDownEffect(SubParam subParam, TargetCharacters actor){
		if (subParam == SubParam.Damage) {
			PlayEffect(BattleEffect.ParamDownRed, actor);
		} else if (subParam == SubParam.HitRate) {
			PlayEffect(BattleEffect.ParamDownGreen, actor);
		} else if (subParam == SubParam.AvoidRate) {
			PlayEffect(BattleEffect.ParamDownBlue, actor);
		} else if (subParam == SubParam.Armor) {
			PlayEffect(BattleEffect.ParamDownYellow, actor);
		}
	}
}

/// <summary>
/// Holds one attack's outcome, fixed at construction: how many strikes there are, how many miss,
/// and each strike's damage. ActionExecuter's coroutines read these values by strike index and only
/// replay them.
/// </summary>
public class AttackData : ActionExecData{
	public BattleCharacterBase actorBase;
	public BattleCharacterBase targetBase;

	/// <summary>
	/// Number of strikes that miss; they are always the earliest strikes, see isHit.
	/// </summary>
	public int avoidCount;
	public int attackCount;

	public bool playingDamage;

	public int[] damages;
	public int totalDamage;

	/// <summary>
	/// Copies the action fields, then derives in order: strike count, hit rate, hit count from
	/// Judge.JudgeWithRate, misses, and damages. GetDamages must run after avoidCount is set
	/// because it calls isHit.
	/// </summary>
	public AttackData (ActionExecData data, CharacterParams actorParams, CharacterParams targetParams, CharacterBaseManager baseManager) : base (ActionList.None, TargetCharacters.Player, TargetCharacters.Enemy, 0)
	{
		action = data.action;
		actor = data.actor;
		target = data.target;
		level = data.level;

		attackCount = GetAttackCount (actorParams, level);

		// Critical attacks add 2 to the actor's hit rate before the target's avoid rate is
		// subtracted.
		int hitRate = GetHitRate (actorParams, targetParams, ActionList.CriticalAttack == action);

		JudgeResult result = Judge.JudgeWithRate (attackCount, hitRate);
		int hitCount = result.result;


		this.actorBase = baseManager.GetBase (actor);
		this.targetBase = baseManager.GetBase (target);

		avoidCount = attackCount - hitCount;

		playingDamage = false;

		// Uses the actor's damage and the target's armor as they are now, so later stat changes do
		// not alter this attack.
		damages = GetDamages (actorParams.damage, targetParams.armor);
	}

	/// <summary>
	/// Light form for effects without damage: only the action, the two sides and the character
	/// bases are filled, and the counts and damages keep their defaults.
	/// </summary>
	public AttackData (ActionExecData data, CharacterBaseManager baseManager) : base (ActionList.None, TargetCharacters.Player, TargetCharacters.Enemy, 0)
	{
		action = data.action;
		actor = data.actor;
		target = data.target;

		this.actorBase = baseManager.GetBase (actor);
		this.targetBase = baseManager.GetBase (target);
	}

	/// <summary>
	/// Normal attacks take the actor's HitCount sub-parameter, rush takes five per level, and the
	/// three skill attacks take one per level; any other action gives 0 strikes.
	/// </summary>
	private int GetAttackCount(CharacterParams actorParams, int level){
		int result = 0;

		if (ActionList.NormalAttack == action) {
			result = actorParams.GetSubParamNum (SubParam.HitCount); 
		}
		if (ActionList.RushAttack == action) {
			result = level * 5;
		}
		if (ActionList.DamageAttack == action) {
			result = level;
		}
		if (ActionList.CriticalAttack == action) {
			result = level;
		}
		if (ActionList.SpAttack == action) {
			result = level;
		}

		return result;
	}

	/// <summary>
	/// The rate is the actor's hit rate (+2 for critical) minus the target's avoid rate, floored at
	/// 1: 5 against 7 gives 1, and a critical 6 against 4 gives 4.
	/// </summary>
	private int GetHitRate(CharacterParams actorParams, CharacterParams targetParams, bool isCriticalAttack){
		int critHitBonus = 0;

		if (isCriticalAttack) {
			critHitBonus += 2;
		}

		int actorHitRate = actorParams.hitRate + critHitBonus;

		int rate = actorHitRate - targetParams.avoidRate;

		if (rate <= 0) {
			rate = 1;
		}

		return rate;
	}

	/// <summary>
	/// Indices below avoidCount miss and the rest hit: with 5 strikes and avoidCount 2, indices 0
	/// and 1 miss and indices 2 to 4 hit.
	/// </summary>
	public bool isHit(int attackCountIndex){
		//avoidCount-1回目までは回避
		if (avoidCount > attackCountIndex) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Fills one entry per strike, with 0 for misses, and sums totalDamage. hitCountIndex counts
	/// hits only, so the normal attack's falloff starts at the first hit, not the first strike.
	/// Example for a normal attack with damage 10, armor 2, 4 strikes and 1 miss: 0, 8, 7, 6, total
	/// 21.
	/// </summary>
	private int[] GetDamages(int actorDamage, int targetArmor){
		totalDamage = 0;

		int[] damages = new int[attackCount];

		int hitCountIndex = 0;

		for(int i=0;i<damages.Length;i++){
			int damage = 0;

			//ヒットの場合はダメージを算出する
			if (isHit (i)) {
				damage = GetDamage (hitCountIndex, actorDamage, targetArmor);
				hitCountIndex++;
			}

			damages [i]  = damage;
			totalDamage += damage;
		}

		return damages;
	}

	private int GetDamage(int hitCountIndex, int actorDamage, int targetArmor){
		// Base damage minus armor, floored at 0, so a hit can still deal nothing against high
		// armor.
		int damage = GetBaseDamage (actorDamage, hitCountIndex) - GetArmor (targetArmor);

		if (damage <= 0) {
			damage = 0;
		}

		return damage;
	}

	private int GetBaseDamage(int damage, int hitCountIndex){
		int baseDamage = 0;

		if (ActionList.NormalAttack == action) {
			baseDamage = GetNormalAttackDamage (damage, hitCountIndex);
		}
		if (ActionList.DamageAttack == action) {
			// Multipliers truncate toward zero: damage 7 gives 10 for DamageAttack and 4 for
			// RushAttack.
			baseDamage = (int)(damage * 1.5f);
		}
		if (ActionList.RushAttack == action) {
			baseDamage = (int)(damage * 0.7f);
		}
		if (ActionList.CriticalAttack == action) {
			baseDamage = damage;
		}
		if (ActionList.SpAttack == action) {
			baseDamage = damage;
		}

		//0以下は0にする
		if (baseDamage <= 0) {
			baseDamage = 0;
		}

		return baseDamage;
	}

	private int GetNormalAttackDamage(int damage, int hitCountIndex){
		// Each later hit keeps 90% of the previous one: damage 10 gives 10, 9, 8 for the first
		// three hits, and never less than 1 before armor is subtracted.
		int baseDamage = (int)(damage * Mathf.Pow (0.9f, hitCountIndex));
		if (baseDamage <= 0) {
			baseDamage = 1;
		}

		return baseDamage;
	}

	private int GetArmor(int armor){
		int resultArmor = 0;

		if (ActionList.CriticalAttack == action) {
			// Critical attacks count only half the armor, rounded down: armor 5 counts as 2.
			resultArmor = Mathf.FloorToInt (armor / 2.0f);
		} else {
			resultArmor = armor;
		}

		return resultArmor;
	}

	public void PlayActor(BattleAnimation animation){
		this.actorBase.Play (animation);
	}
}
