/*
 * Builds the stats for the whole roster: a fixed player, eight boss tiers, a top tier of
 * strengthened bosses and two extra level-8 characters. It also builds minor enemies derived from
 * a given boss. GetAllCharacterParams first draws one favoured main parameter per tier from
 * GetMaxParamArray. For each tier, GetNumSettedBossParams then raises and lowers main parameters
 * around level + 2, and SetSkills fills the skill slots through GetSkillSetParams, GetSkillLevel
 * and Skill.GetSkillFromParam. All randomness comes from UnityEngine.Random, and several helpers
 * redraw in loops until a distinct value appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParamMaker
{
    /// <summary>
    /// The player starts at pow 1, tec 1, spd 1, tgh 1, mtl 3, with every slot holding the skill
    /// returned for ActionList.None.
    /// </summary>
    private static CharacterParams GetPcParams()
    {
        CharacterParams param = new CharacterParams( 1, 1, 1, 1, 3 );

        param.skills[0] = ActionList.None.GetSkill();
        param.skills[1] = ActionList.None.GetSkill();
        param.skills[2] = ActionList.None.GetSkill();
        param.skills[3] = ActionList.None.GetSkill();

        return param;
    }

    /// <summary>
    /// Produces eight entries as two runs of four mutually distinct main parameters. The first draw
    /// is added at once. At count 4 the draw is added without a check, which starts the second run,
    /// and from then on the scan starts at index 4, so the second run only avoids its own members.
    /// Example result: Power, Tec, Mental, Speed, Power, Tough, Tec, Speed.
    /// </summary>
    private static MainParam[] GetMaxParamArray()
    {
        List<MainParam> mainParamList = new List<MainParam>();

        while ( true )
        {
            MainParam param = (MainParam)UnityEngine.Random.Range( 0, MainParamExt.Count );
            if ( mainParamList.Count == 0 || mainParamList.Count == 4 )
            {
                mainParamList.Add( param );
            }
            // Also runs after an unconditional add, so the just-added entry matches itself and the
            // draw is not added a second time.
            for ( int i = mainParamList.Count < 5 ? 0 : 4; i < mainParamList.Count; i++ )
            {
                if ( mainParamList[i] == param )
                {
                    param = MainParam.None;
                }
            }
            if ( param != MainParam.None )
            {
                mainParamList.Add( param );
            }
            if ( mainParamList.Count == 8 )
            {
                break;
            }
        }

        return mainParamList.ToArray();
    }

    /// <summary>
    /// Example: level 4, favoured Power, second draw Speed, third draw Tough gives Power 8, Speed
    /// 7, Tough 5, and 6 for the other two.
    /// </summary>
    private static CharacterParams GetNumSettedBossParams( int level, MainParam addParam )
    {
        MainParam param1 = addParam;
        MainParam param2 = MainParam.None;
        MainParam param3 = MainParam.None;

        while ( true )
        {
            // Redraws until param2 differs from param1; param3 below must differ from both, so the
            // raises and the lowering land on three different parameters.
            param2 = (MainParam)UnityEngine.Random.Range( 0, MainParamExt.Count );

            if ( param2 != param1 )
            {
                break;
            }
        }

        while ( true )
        {
            param3 = (MainParam)UnityEngine.Random.Range( 0, MainParamExt.Count );

            if ( param3 != param2 && param3 != param1 )
            {
                break;
            }
        }

        int baseNum = level + 2;
        int[] paramNum = { baseNum, baseNum, baseNum, baseNum, baseNum };

        paramNum[(int)param1] ++;
        paramNum[(int)param2] ++;
        if ( level >= 4 )
        {
            paramNum[(int)param1] ++;
        }
        paramNum[(int)param3] --;

        CharacterParams param = new CharacterParams( paramNum[0], paramNum[1], paramNum[2], paramNum[3], paramNum[4] );
        // The level is stored so GetZakoEnemySet can later build minor enemies for this tier.
        param.level = level;

        return param;
    }

    /// <summary>
    /// Picks which main parameter each of the four skill slots draws from; slots 0 and 1 both use
    /// the top parameter. Level -1 empties slot 0, level 0 and below empties slot 1, level 2 and up
    /// adds a random third parameter, and level 4 and up adds a fourth, each distinct from the
    /// earlier slots. Example: level 3 gives top, top, X, None.
    /// </summary>
    private static MainParam[] GetSkillSetParams( int level, CharacterParams param )
    {
        MainParam[] maxParams = param.GetAddedParams();

        MainParam[] skillSetParams = new MainParam[] { maxParams[0], maxParams[0], MainParam.None, MainParam.None };

        if ( level == -1 )
        {
            skillSetParams[0] = MainParam.None;
        }
        if ( 0 >= level )
        {
            skillSetParams[1] = MainParam.None;
        }

        if ( 1 < level )
        {
            skillSetParams[2] = GetSkillParams2( skillSetParams );
        }
        if ( 3 < level )
        {
            skillSetParams[3] = GetSkillParams3( skillSetParams );
        }

        return skillSetParams;
    }

    /// <summary>
    /// Redraws until the parameter differs from both slot 0 and slot 1.
    /// </summary>
    private static MainParam GetSkillParams2( MainParam[] skillParams )
    {
        while ( true )
        {
            MainParam param = (MainParam)UnityEngine.Random.Range( 0, MainParamExt.Count );
            if ( param == skillParams[0] )
            {
                continue;
            }
            if ( param == skillParams[1] )
            {
                continue;
            }
            return param;
        }
    }
    private static MainParam GetSkillParams3( MainParam[] skillParams )
    {
        while ( true )
        {
            MainParam param = (MainParam)UnityEngine.Random.Range( 0, MainParamExt.Count );
            if ( param == skillParams[0] )
            {
                continue;
            }
            if ( param == skillParams[1] )
            {
                continue;
            }
            if ( param == skillParams[2] )
            {
                continue;
            }
            return param;
        }
    }

    /// <summary>
    /// Fixed table of skill level per tier and slot; slots not listed, and tiers outside 0 to 7,
    /// get 0. Example: tier 5 gives 3, 2, 2, 2.
    /// </summary>
    private static int GetSkillLevel( int level, int skillIndex )
    {
        if ( level == 0 )
        {
            if ( skillIndex == 0 )
            {
                return 1;
            }
        }
        else if ( level == 1 )
        {
            if ( skillIndex == 0 )
            {
                return 2;
            }
            if ( skillIndex == 1 )
            {
                return 1;
            }
        }
        else if ( level == 2 )
        {
            if ( skillIndex == 0 )
            {
                return 2;
            }
            if ( skillIndex == 1 )
            {
                return 2;
            }
            if ( skillIndex == 2 )
            {
                return 1;
            }
        }
        else if ( level == 3 )
        {
            if ( skillIndex == 0 )
            {
                return 2;
            }
            if ( skillIndex == 1 )
            {
                return 2;
            }
            if ( skillIndex == 2 )
            {
                return 2;
            }
            if ( skillIndex == 3 )
            {
                return 1;
            }
        }
        else if ( level == 4 )
        {
            if ( skillIndex == 0 )
            {
                return 2;
            }
            if ( skillIndex == 1 )
            {
                return 2;
            }
            if ( skillIndex == 2 )
            {
                return 2;
            }
            if ( skillIndex == 3 )
            {
                return 2;
            }
        }
        else if ( level == 5 )
        {
            if ( skillIndex == 0 )
            {
                return 3;
            }
            if ( skillIndex == 1 )
            {
                return 2;
            }
            if ( skillIndex == 2 )
            {
                return 2;
            }
            if ( skillIndex == 3 )
            {
                return 2;
            }
        }
        else if ( level == 6 )
        {
            if ( skillIndex == 0 )
            {
                return 3;
            }
            if ( skillIndex == 1 )
            {
                return 3;
            }
            if ( skillIndex == 2 )
            {
                return 2;
            }
            if ( skillIndex == 3 )
            {
                return 2;
            }
        }
        else if ( level == 7 )
        {
            if ( skillIndex == 0 )
            {
                return 3;
            }
            if ( skillIndex == 1 )
            {
                return 3;
            }
            if ( skillIndex == 2 )
            {
                return 3;
            }
            if ( skillIndex == 3 )
            {
                return 2;
            }
        }

        return 0;
    }

    /// <summary>
    /// Slots whose parameter is None are cleared. The others get a new skill whose action must
    /// differ from those already placed in earlier slots, because param.skills is passed in while
    /// it is being filled.
    /// </summary>
    private static void SetSkills( int level, CharacterParams param )
    {
        MainParam[] skillParams = GetSkillSetParams( level, param );

        for ( int i = 0; i < 4; i++ )
        {
            if ( skillParams[i] == MainParam.None )
            {
                param.skills[i] = null;
                continue;
            }
            int skillLevel = GetSkillLevel( level, i );
            param.skills[i] = Skill.GetSkillFromParam( skillParams[i], param.skills, skillLevel, param );
            param.skills[i].level = GetSkillLevel( level, i );
        }
    }

    /// <summary>
    /// The player sits at AllCharacterList.PC, and bosses sit at indices 1 to 8 with tiers 0 to 7.
    /// </summary>
    public static CharacterParams[] GetAllCharacterParams()
    {
        CharacterParams[] paramsList = new CharacterParams[ParamData.battleCharactersNum];

        //PCの分
        paramsList[(int)AllCharacterList.PC] = GetPcParams();

        //ボスたちの分
        MainParam[] maxParams = GetMaxParamArray();

        // Slot i gets tier i - 1 and the favoured parameter maxParams[i - 1].
        for ( int i = 1; i < 9; i ++ )
        {
            CharacterParams param = GetNumSettedBossParams( i - 1, maxParams[i - 1] );
            SetSkills( i - 1, param );

            paramsList[i] = param;
        }

        //最高区間の分

        for ( int i = 8; i < 12; i ++ )
        {
            // Slots 8 to 11 are rebuilt from bosses 1 to 4 with bonuses 6, 5, 4 and 3
            // respectively; the slot 8 entry from the first loop is replaced.
            CharacterParams param = GetUpdateBossParams( paramsList[i - 7], i );
            // These bosses get level 10 whatever tier their source had.
            param.level = 10;
            paramsList[i] = param;
        }

        // Both extra characters use tier-8 numbers, tier-7 skills and the last favoured parameter,
        // each drawn independently.
        CharacterParams heroinParams = GetNumSettedBossParams( 8, maxParams[7] );
        SetSkills( 7, heroinParams );
        paramsList[(int)AllCharacterList.HEROIN] = heroinParams;

        CharacterParams matsuriParams = GetNumSettedBossParams( 8, maxParams[7] );
        SetSkills( 7, matsuriParams );
        paramsList[(int)AllCharacterList.MATSURI] = matsuriParams;

        return paramsList;
    }

    /// <summary>
    /// Adds the same bonus, 14 - bossIndex, to every main parameter (bossIndex 8 gives 6) and
    /// copies each non-null skill at level 3. The level field is left at 0 for the caller to set.
    /// </summary>
    private static CharacterParams GetUpdateBossParams( CharacterParams baseParams, int bossIndex )
    {
        int bonus = ( 11 - bossIndex ) + 3;
        int totalPowValue = baseParams.GetMainParamNum( MainParam.Power ) + bonus;
        int totalTecValue = baseParams.GetMainParamNum( MainParam.Tec ) + bonus;
        int totalSpeValue = baseParams.GetMainParamNum( MainParam.Speed ) + bonus;
        int totalTghValue = baseParams.GetMainParamNum( MainParam.Tough ) + bonus;
        int totalMtlValue = baseParams.GetMainParamNum( MainParam.Mental ) + bonus;

        CharacterParams param = new CharacterParams( totalPowValue, totalTecValue, totalSpeValue, totalTghValue, totalMtlValue );

        for ( int i = 0; i < 4; i ++ )
        {
            Skill skill = baseParams.GetSkill( i );

            if ( skill == null )
            {
                continue;
            }

            Skill upgradedSkill = new Skill( skill );
            upgradedSkill.level = 3;

            param.skills[i] = upgradedSkill;
        }

        return param;
    }

    /// <summary>
    /// Copies the boss's main parameters and lowers each of them by one, except the randomly drawn
    /// min.
    /// </summary>
    private static CharacterParams GetNumSettedZakoParams(CharacterParams bossParams)
    {
        int powNum = bossParams.GetMainParamNum(MainParam.Power);
        int speedNum = bossParams.GetMainParamNum(MainParam.Speed);
        int tecNum = bossParams.GetMainParamNum(MainParam.Tec);
        int toughNum = bossParams.GetMainParamNum(MainParam.Tough);
        int mentalNum = bossParams.GetMainParamNum(MainParam.Mental);

        var max = MainParam.None;
        var min = MainParam.None;

        do
        {
            min = (MainParam)UnityEngine.Random.Range(0, MainParamExt.Count);
        } while (max == min);

        int totalPowValue = min == MainParam.Power ? powNum : powNum - 1;
        int totalSpeValue = min == MainParam.Speed ? speedNum : speedNum - 1;
        int totalTecValue = min == MainParam.Tec ? tecNum : tecNum - 1;
        int totalTghValue = min == MainParam.Tough ? toughNum : toughNum - 1;
        int totalMtlValue = min == MainParam.Mental ? mentalNum : mentalNum - 1;

        return new CharacterParams(totalPowValue, totalTecValue, totalSpeValue, totalTghValue, totalMtlValue);
    }

    /// <summary>
    /// Skills use the tier below the boss, so a tier-0 boss gives minor enemies with every slot
    /// empty.
    /// </summary>
    private static CharacterParams GetZakoParams(CharacterParams bossParams, int enemyLevel)
    {
        CharacterParams param = GetNumSettedZakoParams(bossParams);
        SetSkills(enemyLevel - 1, param);
        return param;
    }

    /// <summary>
    /// Maps the highest main parameter (ties go to the lowest enum index) to a colour variant.
    /// </summary>
    private static AllCharacterList GetZakoCharacter(CharacterParams param)
    {
        MainParam maxParam = param.GetMaxParams();

        if (maxParam == MainParam.Power)
        {
            return AllCharacterList.ZAKO_RED;
        }
        else if (maxParam == MainParam.Speed)
        {
            return AllCharacterList.ZAKO_BLUE;
        }
        else if (maxParam == MainParam.Tec)
        {
            return AllCharacterList.ZAKO_GREEN;
        }
        else if (maxParam == MainParam.Tough)
        {
            return AllCharacterList.ZAKO_YELLOW;
        }
        else if (maxParam == MainParam.Mental)
        {
            return AllCharacterList.ZAKO_CYAN;
        }

        return AllCharacterList.ZAKO_RED;
    }

    /// <summary>
    /// Requires bossParams.level to be set, as GetNumSettedBossParams does.
    /// </summary>
    public static EnemySet GetZakoEnemySet(CharacterParams bossParams)
    {
        EnemySet enemy = new EnemySet();

        enemy.param = GetZakoParams(bossParams, bossParams.level);
        enemy.character = GetZakoCharacter(enemy.param);

        return enemy;
    }
}
