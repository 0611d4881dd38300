global using CharacterDefinition;

namespace CharacterDefinition
{
    /// <summary>
    /// Every character by position in StoryReader's name table (0 PC ... 49 NONE). Opponents are
    /// fought from PC + 1 to HEROIN in order; 8 to 11 are the second fights.
    /// </summary>
    public enum AllCharacterList
    {
        PC, ROKURO, SIRO, ZIRO, LASTBOSS, GORO, SABURO, ICHIRO,
        ROKURO2, SIRO2, ZIRO2, SENSEI2, HEROIN, MATSURI,
        ZAKO_RED, ZAKO_BLUE, ZAKO_GREEN, ZAKO_YELLOW, ZAKO_CYAN,
        HEROIN_R, YURIMASK, MATSURIMASK, KANEMOCHI, ICCHI, NICCHI, SANCHI, MASTER, SUZUNE, RAIBA, KOZUE,
        YOSSAN, OLDBOY, OLDGIRL, YOSSAN_CAR, SAYURI_DRESS, SP, MEDIC, MIPOLIN, DANSHI, JYOSHI, SAND_BAG,
        RAIBA_HERI, MATSURI_BIKE, DANCER_RED, DANCER_GREEN, DANCER_BLUE, YOUTAROU, WHITE, PC_BLACK, NONE,
        // The ending's own looks of the two leads.
        PC_END, HEROIN_END,
        // First opponent with an image of its own (SpecialMenu's range GREATMA..SENSEI2).
        GREATMA = ROKURO,
    }

    /// <summary>
    /// The opponents GameManager.SetNextBattle can jump to; values are AllCharacterList values.
    /// </summary>
    public enum NextBattleIndex
    {
        ROKURO = AllCharacterList.ROKURO, SIRO, ZIRO, LASTBOSS, GORO, SABURO, ICHIRO,
        ROKURO2, SIRO2, ZIRO2, SENSEI2, HEROIN,
    }

    public enum TargetCharacters
    {
        Player, Enemy,
        PC = Player, PLAYER = Player, LEFT = Player, ENEMY = Enemy,
    }

    /// <summary>
    /// MaxHp to Sp follow CharacterParams.SetHp/SetSp's indexes 0 to 3; Count is SubParamsExt.Count.
    /// </summary>
    public enum SubParam
    {
        MaxHp, MaxSp, Hp, Sp, Damage, Armor, HitRate, AvoidRate, HitCount, None,
        HP = Hp, SP = Sp, DAMAGE = Damage, ARMOR = Armor, HIT_RATE = HitRate, AVOID_RATE = AvoidRate, HIT_COUNT = HitCount,
    }

    public enum MainParam
    {
        Power, Tec, Speed, Tough, Mental, None,
    }

    /// <summary>
    /// Battle values by SubParam position.
    /// </summary>
    public enum BattleParamList
    {
        MaxHp, MaxSp, Hp, Sp, Damage, Armor, HitRate, AvoidRate, HitCount, None,
    }

    /// <summary>
    /// Order of ActionListExt's 19 table rows.
    /// </summary>
    public enum ActionList
    {
        Attack, Diffence, DamageAttack, CriticalAttack, RushAttack, SpAttack,
        DamageGain, HitGain, AvoidRateGain, ArmorGain, HpGain, SpGain,
        DamageDown, HitDown, AvoidRateDown, ArmorDown, HpCharge, SpCharge, None,
        NormalAttack = Attack,
    }

    public enum ActionType
    {
        Attack, Diffence, Gain, Down, Charge, None,
    }

    public enum BattleType
    {
        Story, Special, Challenge, None,
    }

    /// <summary>
    /// Order of BattleEffectExt.GetPath's table.
    /// </summary>
    public enum BattleEffect
    {
        Attack, AttackRed, AttackRedLarge, AttackBlue, AttackGreen, Guard,
        SkillRed, SkillBlue, SkillGreen, SkillYellow, SkillCyan, SkillPurple,
        HpRecover, SpRecover, ParamDownRed, ParamDownGreen, ParamDownBlue, ParamDownYellow, ParamDownCyan,
        WormUp, LevleUp, WormUpLevelUp,
    }

    public enum StatusWindowType
    {
        Training, Battle,
    }

    public enum EndingBasePosition
    {
        LEFT, CENTER, RIGHT, BACK,
    }
}

/// <summary>
/// One enemy of a fight: its parameters and the character it is drawn as.
/// </summary>
public class EnemySet
{
    public CharacterParams param;
    public AllCharacterList character;
}
