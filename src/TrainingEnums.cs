/// <summary>
/// Order of TrainingMenuExt's 24-row tables.
/// </summary>
public enum TrainingMenu
{
    PushUp, Tec, Speed, Tough, Mental,
    DamageAttack, CriticalAttack, RushAttack, SpAttack,
    DamageGain, HitGain, AvoidRateGain, ArmorGain, HpGain, SpGain,
    DamageDown, HitDown, AvoidRateDown, ArmorDown, HpCharge, SpCharge,
    Rest, Down, None,
}

/// <summary>
/// Order of TrainingModeExt's rows.
/// </summary>
public enum TrainingMode
{
    Training, Skill, Data, Special, Challenge,
}

/// <summary>
/// Order of TrainingTipsExt's rows; None has a list of its own.
/// </summary>
public enum TrainingTips
{
    SelectMon, SelectSat, SelectSun, NotScheduleFull, ScheduleHpZero, ScheduleExpZero, SetSkill, None,
}

/// <summary>
/// Order of TurnTipsExt's rows.
/// </summary>
public enum TurnTips
{
    Normal, Advantage, Behind, Pinch, Last,
}

public enum WeekDay
{
    Mon, Tue, Wed, Thu, Fri, Sat, Sun,
}

public enum SetSkillItemType
{
    SetItem, LearnedItem,
}

/// <summary>
/// Orders of the file tables in Define.cs.
/// </summary>
public enum BgmList
{
    Battle, HeroinBattle, LastBossBattle, Special, Training,
}

public enum SeBattleList
{
    Agree, Attack1, Attack2, CritAttack, CritAttackFin, DamageAttack, DamageAttackFin, Down, Guard,
    HpRecover, ParamDown, RushAttack, Select, Skill, SpRecover,
}

public enum SeList
{
    EyeCatch,
}
