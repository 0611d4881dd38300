/*
 * Builds each turn's pair of battle actions. The player's action comes from the action UI, and the
 * enemy's is picked from a short candidate list ordered by priority. EnumSelectAction drives the
 * turn as a coroutine: it rebuilds the enemy list, shows up to three candidate icons, waits for
 * the player to confirm, then turns both choices into ActionExecData through GetActionData. The
 * enemy list is built in a fixed order (HP charge, attack, parameter skills, fallback attack,
 * defence), and GetEnemyAction favours earlier entries. The results are stored in fields and read
 * back through GetPcActionData and GetEnemyActionData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class ActionManager : MonoBehaviour {

    /// <summary>
    /// Enemy candidate icons. Slots 0 to 2 are addressed directly, so at least three entries must
    /// be assigned.
    /// </summary>
    [SerializeField] private Image[] enemyActionIcons;

    // 外部クラス
    private ActionUIManager actionUIManager;
    private BattleDataManager battleDataManager;

    // クラス内共通
    private ActionExecData pcActionData;
    private ActionExecData enemyActionData;
    /// <summary>
    /// Enemy candidates for the current turn, rebuilt by MakeTmpEnemyActionList. List position is
    /// priority, both for icon display and for the weighting in GetEnemyAction.
    /// </summary>
    private List<ActionList> enemyActionList;

    private ActionExecData GetAttackExecData(ActionList action, TargetCharacters actor, int level)
    {
        // 相手取得
        TargetCharacters target = TargetCharacters.Enemy;
        // The target is always the side opposite the actor.
        if (actor == TargetCharacters.Enemy)
        {
            target = TargetCharacters.Player;
        }
        CharacterParams actorParams = battleDataManager.GetTargetParams(actor);
        CharacterParams targetParams = battleDataManager.GetTargetParams(target);

        // Attack count and hit rate feed the judge roll. The returned data is built from action,
        // actor, target and level.
        int attackCount = GetAttackCount(action, actorParams);
        int hitRate = GetHitRate(actorParams, targetParams);
        JudgeResult attackResult = Judge.JudgeWithRate(attackCount, hitRate);
        int damage = attackResult.result;

        return ActionExecData.CreateAttackData(action, actor, target, level);
    }

    /// <summary>
    /// Number of attack attempts. Plain Attack uses the HitCount sub-parameter. RushAttack gives
    /// five per skill level, so level 2 gives 10. The other listed attacks give one per level, and
    /// any other action gives 0.
    /// </summary>
    private int GetAttackCount(ActionList action, CharacterParams actorParams)
    {
        int attackCount = 0;
        if (action == ActionList.Attack)
        {
            attackCount = actorParams.GetSubParamNum(SubParam.HitCount);
        }
        if (action == ActionList.RushAttack)
        {
            attackCount = actorParams.GetSkillLevel(action) * 5;
        }
        if (action == ActionList.DamageAttack)
        {
            attackCount = actorParams.GetSkillLevel(action);
        }
        if (action == ActionList.CriticalAttack)
        {
            attackCount = actorParams.GetSkillLevel(action);
        }
        if (action == ActionList.SpAttack)
        {
            attackCount = actorParams.GetSkillLevel(action);
        }
        return attackCount;
    }

    private int GetHitRate(CharacterParams actorParams, CharacterParams targetParams)
    {
        // Hit rate is the attacker's rate minus the target's avoidance, floored at 1. For example,
        // 70 against 80 gives -10, which becomes 1.
        int hitRate = actorParams.hitRate - targetParams.avoidRate;
        if (hitRate <= 0) { hitRate = 1; }
        return hitRate;
    }

    /// <summary>
    /// Down actions take the opposite side as target and are packaged with the same attack factory.
    /// </summary>
    private ActionExecData GetDownExecData(ActionList action, TargetCharacters actor, int level)
    {
        // 相手取得
        TargetCharacters target = TargetCharacters.Enemy;
        if (actor == TargetCharacters.Enemy)
        {
            target = TargetCharacters.Player;
        }
        CharacterParams actorParams = battleDataManager.GetTargetParams(actor);
        CharacterParams targetParams = battleDataManager.GetTargetParams(target);

        return ActionExecData.CreateAttackData(action, actor, target, level);
    }

    private ActionExecData GetGainExecData(ActionList action, TargetCharacters actor, int level)
    {
        return ActionExecData.CreateGainData(action, actor, level);
    }

    private ActionExecData GetDiffenceExecData(ActionList action, TargetCharacters actor, int level)
    {
        return ActionExecData.CreateDiffenceData(action, actor, level);
    }

    private ActionExecData GetChargeExecData(ActionList action, TargetCharacters actor, int level)
    {
        return ActionExecData.CreateChargeSkillData(action, actor, level);
    }

    /// <summary>
    /// Both managers are looked up once here, so public methods called before Start would find them
    /// null.
    /// </summary>
    private void Start()
    {
        // 外部リソース
        actionUIManager = FindObjectOfType(typeof(ActionUIManager)) as ActionUIManager;
        battleDataManager = FindObjectOfType(typeof(BattleDataManager)) as BattleDataManager;

        pcActionData = null;
        enemyActionData = null;
    }

    public void InitActionButtons(CharacterParams pcParams)
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);
        actionUIManager.InitActionButtons(pcParams);
    }

    public void HideActionButtons(CharacterParams pcParams)
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);
        actionUIManager.SetButtonsActivate(pcParams, false);
    }

    /// <summary>
    /// Runs one selection turn. The enemy list must exist before its icons are drawn, and the enemy
    /// choice is made only after the player has confirmed.
    /// </summary>
    public IEnumerator EnumSelectAction(CharacterParams pcParams, CharacterParams enemyParams)
    {
        while (true)
        {
            Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);
            actionUIManager.Reset(pcParams);
            MakeTmpEnemyActionList(pcParams, enemyParams);
            SetEnemyActionIcons();

            // 決定
            yield return new WaitWhile(() => actionUIManager.actionAgreed == false);

            // 演出
            yield return new WaitForSeconds(0.6f);
            // After confirmation and a 0.6 second pause, the buttons are hidden before the
            // player's choice is read.
            HideActionButtons(pcParams);

            // プレイヤー決定情報取得
            ActionList playerAction = actionUIManager.GetAgreedAction();
            int playerActionLevel = actionUIManager.GetAgreedActionLevel();
            pcActionData = GetActionData(playerAction, TargetCharacters.Player, playerActionLevel);

            // 相手の決定
            ActionList enemyAction = GetEnemyAction();
            // None and Diffence carry level 0 instead of a skill level lookup. Every other enemy
            // action uses the enemy's level for that skill.
            int enemyActionLevel = 0;
            if (enemyAction != ActionList.None && enemyAction != ActionList.Diffence)
            {
                enemyActionLevel = enemyParams.GetSkillLevel(enemyAction);
            }
            enemyActionData = GetActionData(enemyAction, TargetCharacters.Enemy, enemyActionLevel);
            // The enemy's chosen action replaces the candidate icons, so only slot 0 stays
            // visible.
            SetEnemyActionIconsAgreed(enemyAction);

            yield break;
        }
    }

    /// <summary>
    /// The order of additions sets priority. Attack is guaranteed: if AddAttackAction adds nothing,
    /// plain Attack is appended after the parameter skills, so the list is never empty. For
    /// example, HP at 30% with a usable HP charge skill, a passing attack condition and SP rate
    /// 0.15 gives HpCharge, an attack entry, any parameter skills, then Diffence.
    /// </summary>
    public void MakeTmpEnemyActionList(CharacterParams pcParams, CharacterParams enemyParams)
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        enemyActionList = new List<ActionList>();

        // HP溜め
        AddHpCharge(enemyActionList, enemyParams);

        // 通常攻撃リスト
        bool attacked = AddAttackAction(enemyActionList, pcParams, enemyParams);

        // 特殊技リスト
        AddParamSkill(enemyActionList, pcParams, enemyParams);

        // 攻撃
        if(!attacked)
        {
            enemyActionList.Add(ActionList.Attack);
        }

        // 防禦
        if (enemyParams.GetSpRate() <= 0.2f)
        {
            enemyActionList.Add(ActionList.Diffence);
        }
    }

    /// <summary>
    /// Adds the action only when current SP is strictly greater than the skill's SP cost at that
    /// level, so SP 10 against a cost of 10 adds nothing. The return value reports whether the
    /// action was added.
    /// </summary>
    private bool AddSkill(List<ActionList> list, CharacterParams param, ActionList action, int level)
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        if (param.sp <= param.GetSkillSp(action, level))
        {
            return false;
        }

        list.Add(action);
        return true;
    }

    // HP溜め
    private void AddHpCharge(List<ActionList> list, CharacterParams param)
    {
        // HP charge is offered only if the enemy has the skill at level 1 or more, its HP rate is
        // below 0.4 and the SP check in AddSkill passes. HP at exactly 40% is excluded.
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        // スキルの中にHPチャージ技があるか
        if (param.GetSkill(ActionList.HpCharge) == null)
        {
            return;
        }

        // HPチャージ技のレベルが0
        if (0 >= param.GetSkillLevel(ActionList.HpCharge))
        {
            return;
        }

        // HPが40%以上
        if (0.4f <= param.GetHpRate())
        {
            return;
        }

        AddSkill(list, param, ActionList.HpCharge, param.GetSkillLevel(ActionList.HpCharge));
    }

    // 攻撃技
    private bool AddAttackAction(List<ActionList> list, CharacterParams pcParams, CharacterParams enemyParams)
    {
        // Returns whether the attack condition held, not whether a skill was added. When the
        // condition held, either the first usable attack skill or plain Attack is appended.
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        // 通常攻撃の条件
        if (!IsAttackCondition(pcParams, enemyParams))
        {
            return false;
        }

        // 通常攻撃の中で行動
        bool added = AddAttackSkill(list, enemyParams);
        if (!added)
        {
            list.Add(ActionList.Attack);
        }

        return true;
    }

    // 攻撃条件
    private bool IsAttackCondition(CharacterParams pcParams, CharacterParams enemyParams)
    {
        // This passes outright 80% of the time. Otherwise it passes only if the enemy has positive
        // gained parameters or the player has positive lowered parameters.
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        // 常に80%の確率で通常攻撃を行う
        if (Random.value <= 0.8f)
        {
            return true;
        }

        // 20%の確率で行う行動
        // 特殊技補正済み上昇値が0より大きい、降下した値が0より大きい
        int gain = enemyParams.GetGainedParams();
        int down = pcParams.GetDownedParams();

        if (gain > 0) { return true; }
        if (down > 0) { return true; }

        return false;
    }

    // 通常攻撃で織り交ぜるスキル
    private bool AddAttackSkill(List<ActionList> list, CharacterParams param)
    {
        // Only the first of the four skill slots that holds an attack skill with enough SP is
        // tried, and the SP check in AddSkill decides the result; later slots are not examined. A
        // false return makes the caller add plain Attack.
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        // 使用可能な最初の攻撃スキルをいれる
        for (int i = 0; i < 4; i++)
        {
            Skill skill = param.skills[i];

            if (skill == null) { continue; }
            if (skill.action.GetActionType() != ActionType.Attack) { continue; }
            if (param.sp < skill.GetSp()) { continue; }

            return AddSkill(list, param, skill.action, skill.level);
        }

        return false;
    }

    // 上昇・降下スキル
    private void AddParamSkill(List<ActionList> list, CharacterParams pcParams, CharacterParams enemyParams)
    {
        // Every usable skill slot may contribute, so several gain or down skills can be listed.
        // Skills of other types are ignored.
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        // パラメータ変動技
        for (int i = 0; i < 4; i++)
        {
            Skill skill = enemyParams.skills[i];
            if (skill == null) { continue; }
            if (enemyParams.sp < skill.GetSp()) { continue; }

            ActionType actionType = skill.action.GetActionType();
            if (actionType == ActionType.Gain)
            {
                AddGainSkill(list, skill);
            }
            if (actionType == ActionType.Down)
            {
                AddDownSkill(list, skill);
            }
        }
    }

    // 上昇スキル
    private void AddGainSkill(List<ActionList> list, Skill skill)
    {
        // The enemy's current change to the affected sub-parameter is read from the battle data. A
        // gain skill is listed only while that change is zero or negative.
        SubParam effect = ActionListExt.GetEffectSubParam(skill.action);
        CharacterParams target = battleDataManager.GetTargetParams(TargetCharacters.Enemy);
        ParamGain paramGain = target.GetGainParam(effect);

        // 補正値が0より大きい場合(自分にとっていいこと)
        if (paramGain.gainNum > 0)
        {
            return;
        }

        list.Add(skill.action);
    }

    // 降下スキル
    private void AddDownSkill(List<ActionList> list, Skill skill)
    {
        // A down skill is listed only while the player's change to the affected sub-parameter is
        // zero or positive, so a value already lowered is not lowered further.
        SubParam effect = ActionListExt.GetEffectSubParam(skill.action);
        CharacterParams target = battleDataManager.GetTargetParams(TargetCharacters.Player);
        ParamGain paramGain = target.GetGainParam(effect);

        // 補正値が0より小さい場合(相手にとって悪いこと)
        if (paramGain.gainNum < 0)
        {
            return;
        }

        list.Add(skill.action);
    }

    private void SetEnemyActionIcons()
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        // At most three icons are shown: the first three candidates in priority order.
        int iconNum = enemyActionList.Count < 3 ? enemyActionList.Count : 3;
        for (int i = 0; i < iconNum; i++)
        {
            SetEnemyActionIcon(i, enemyActionList[i]);
        }
    }

    private void SetEnemyActionIcon(int index, ActionList action)
    {
        // The icon texture is loaded from Resources by path and wrapped in a new sprite that
        // covers the whole texture with a bottom-left pivot.
        string iconPath = action.GetIconPath();
        Texture2D texture = Resources.Load(iconPath) as Texture2D;
        Sprite actionSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

        enemyActionIcons[index].gameObject.SetActive(true);
        enemyActionIcons[index].sprite = actionSprite;
    }

    private void SetEnemyActionIconsAgreed(ActionList action)
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        enemyActionIcons[1].gameObject.SetActive(false);
        enemyActionIcons[2].gameObject.SetActive(false);

        SetEnemyActionIcon(0, action);
    }

    private ActionExecData GetActionData(ActionList action, TargetCharacters actor, int level)
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        // Dispatch by action type. Any type not listed here yields null, which then surfaces
        // through GetPcActionData or GetEnemyActionData.
        ActionType actionType = action.GetActionType();

        if (actionType == ActionType.Attack) { return GetAttackExecData(action, actor, level); }
        if (actionType == ActionType.Down) { return GetDownExecData(action, actor, level); }
        if (actionType == ActionType.Diffence) { return GetDiffenceExecData(action, actor, level); }
        if (actionType == ActionType.Charge) { return GetChargeExecData(action, actor, level); }
        if (actionType == ActionType.Gain) { return GetGainExecData(action, actor, level); }

        return null;
    }

    private ActionList GetEnemyAction()
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);

        ActionList action = ActionList.None;

        // The choice is weighted by list position. One entry is taken as is. Two entries give 70%
        // to the first and 30% to the second. Three or more give 60%, 30% and 10% to the first
        // three and ignore the rest, so a roll of 0.75 with three entries picks the second. An
        // empty list would return None.
        if (enemyActionList.Count == 1)
        {
            action = enemyActionList[0];
        }
        if (enemyActionList.Count == 2)
        {
            float rand = Random.value;
            if (rand <= 0.7) { action = enemyActionList[0]; }
            if (rand > 0.7) { action = enemyActionList[1]; }
        }
        else if (enemyActionList.Count >= 3)
        {
            float rand = Random.value;
            if (rand <= 0.6f) { action = enemyActionList[0]; }
            if (rand > 0.6f && rand < 0.9f) { action = enemyActionList[1]; }
            if (rand >= 0.9f) { action = enemyActionList[2]; }
        }

        return action;
    }

    /// <summary>
    /// Meant to be read after EnumSelectAction completes. It returns the stored data without
    /// recomputing it.
    /// </summary>
    public ActionExecData GetPcActionData()
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);
        return pcActionData;
    }

    public ActionExecData GetEnemyActionData()
    {
        Debug.Log("[" + this.GetType().FullName + "] " + MethodBase.GetCurrentMethod().Name);
        return enemyActionData;
    }
}
