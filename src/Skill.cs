/// <summary>
/// Describes one learnable action: its ActionList entry, governing MainParam, level, tp, baseSp and
/// per-level learnParams. The copy constructor shares the source's learnParams array.
/// GetSkillFromParam draws a random action from the pool tied to the given param (four candidates
/// for Tough, three otherwise). It redraws while the action already sits in the skills array, while
/// an Attack-type action is drawn and the array holds SpAttack, or while characterParams.sp is
/// below the cost. The cost, GetSp, is baseSp + level. GetRequireTp is (level + 1) * 30 below level
/// 3, so level 2 needs 90, and 0 from level 3 on.
/// </summary>
public class Skill
{
    public ActionList action { get; set; }
    public int[] learnParams { get; set; }
    public int level { get; set; }

    public MainParam param { get; set; }
    public int tp { get; set; }
    public int baseSp;

    public Skill( Skill skill )
    {
        action = skill.action;
        param = skill.param;
        level = skill.level;
        tp = skill.tp;

        baseSp = skill.baseSp;
        learnParams = skill.learnParams;
    }

    public Skill( ActionList act, MainParam setParam, int setLevel, int setTp, int setBaseSp, int[] learnParamValues )
    {
        action = act;

        param = setParam;
        level = setLevel;
        tp = setTp;

        baseSp = setBaseSp;

        learnParams = learnParamValues;
    }

    public Skill()
    {
        action = ActionList.None;

        param = MainParam.None;
        level = 0;
        tp = 0;

        learnParams = new int[] { 2, 4, 6 };
    }

    public static Skill GetSkillFromParam( MainParam param, Skill[] skills, int skillLevel, CharacterParams characterParams )
    {
        Skill skill = new Skill();

        bool isRepeat = true;

        while ( isRepeat != false )
        {
            if ( param == MainParam.Power )
            {
                int i = UnityEngine.Random.Range( 0, 3 );

                if ( i == 0 )
                {
                    skill = ActionList.DamageAttack.GetSkill();
                }
                if ( i == 1 )
                {
                    skill = ActionList.DamageGain.GetSkill();
                }
                if ( i == 2 )
                {
                    skill = ActionList.DamageDown.GetSkill();
                }
            }
            else if ( param == MainParam.Speed )
            {
                int i = UnityEngine.Random.Range( 0, 3 );

                if ( i == 0 )
                {
                    skill = ActionList.RushAttack.GetSkill();
                }
                if ( i == 1 )
                {
                    skill = ActionList.AvoidRateGain.GetSkill();
                }
                if ( i == 2 )
                {
                    skill = ActionList.AvoidRateDown.GetSkill();
                }
            }
            else if ( param == MainParam.Tec )
            {
                int i = UnityEngine.Random.Range( 0, 3 );

                if ( i == 0 )
                {
                    skill = ActionList.CriticalAttack.GetSkill();
                }
                if ( i == 1 )
                {
                    skill = ActionList.HitGain.GetSkill();
                }
                if ( i == 2 )
                {
                    skill = ActionList.HitDown.GetSkill();
                }
            }
            else if ( param == MainParam.Tough )
            {
                int i = UnityEngine.Random.Range( 0, 4 );

                if ( i == 0 )
                {
                    skill = ActionList.ArmorGain.GetSkill();
                }
                if ( i == 1 )
                {
                    skill = ActionList.ArmorDown.GetSkill();
                }
                if ( i == 2 )
                {
                    skill = ActionList.HpCharge.GetSkill();
                }
                if ( i == 3 )
                {
                    skill = ActionList.HpGain.GetSkill();
                }
            }
            else if ( param == MainParam.Mental )
            {
                int i = UnityEngine.Random.Range( 0, 3 );

                if ( i == 0 )
                {
                    skill = ActionList.SpAttack.GetSkill();
                }
                if ( i == 1 )
                {
                    skill = ActionList.SpCharge.GetSkill();
                }
                if ( i == 2 )
                {
                    skill = ActionList.SpGain.GetSkill();
                }
            }

            bool hasSpAttack = false;
            for ( int i = 0; i < skills.Length; i ++ )
            {
                if ( skills[i] == null || skills[i].action.GetActionType() != ActionType.Attack )
                {
                    continue;
                }
                if ( skills[i].action == ActionList.SpAttack )
                {
                    hasSpAttack = true;
                }
            }

            isRepeat = false;

            for ( int i = 0; i < skills.Length; i ++ )
            {
                if ( skills[i] == null )
                {
                    continue;
                }
                if ( skill.action == skills[i].action )
                {
                    isRepeat = true;
                }
                //すでにSpActionを覚えていた場合やり直し
                if ( skill.action.GetActionType() == ActionType.Attack && hasSpAttack )
                {
                    isRepeat = true;
                }
            }

            skill.level = skillLevel;

            if ( characterParams.sp < skill.GetSp() )
            {
                isRepeat = true;
            }
        }

        return skill;
    }

    public int GetRequireParamNum()
    {
        return learnParams[level];
    }

    public int GetRequireTp()
    {
        if ( level < 3 )
        {
            return ( level + 1 ) * 30;
        }

        return 0;
    }

    public int GetSp()
    {
        return baseSp + level;
    }
}
