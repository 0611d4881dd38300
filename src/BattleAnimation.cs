/// <summary>
/// Names every battle animation and maps each to the Animator state name passed to Animator.Play.
/// The declaration order matters in two places. GetStr indexes its array by the enum's integer
/// value. BattleCharacterBase.Play decides which Animator gets a state by comparing it against Wait
/// and RushAttackForward. A new value must therefore keep the enum and the array in step.
/// </summary>
public enum BattleAnimation
{
    Back,
    Enter,
    Forward,
    Retire,
    Guard,
    Wait,
    CriticalAttack,
    Damage,
    DamageAttackForward,
    Default,
    RushAttackForward,
    Attack1,
    Attack2,
    DamageAttack1,
    DamageAttack2,
    DamageAttack3,
    Diffence,
    Down,
    DownRunning,
    RushAttack,
    Skill
}

public static class BattleAnimationExt
{
    public static string GetStr(this BattleAnimation animation)
    {
        // Entry i must be the name of the enum value whose integer is i, because the lookup below
        // casts the enum straight to an index.
        string[] strs = {"Back",
                         "Enter",
                         "Forward",
                         "Retire",
                         "Guard",
                         "Wait",
                         "CriticalAttack",
                         "Damage",
                         "DamageAttackForward",
                         "Default",
                         "RushAttackForward",
                         "Attack1",
                         "Attack2",
                         "DamageAttack1",
                         "DamageAttack2",
                         "DamageAttack3",
                         "Diffence",
                         "Down",
                         "DownRunning",
                         "RushAttack",
                         "Skill"};
        return strs[(int)animation];

    }
}
