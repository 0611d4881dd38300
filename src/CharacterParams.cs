/*
 * Holds one battler's stats: five main parameters with training points, nine derived
 * sub-parameters, up to four skills, and two kinds of temporary sub-parameter modifiers.
 * Sub-parameters are stored as base values, which ResetSubParams rebuilds from the main
 * parameters. Every read through GetSubParamNum adds the timed gain and the one-turn gain and
 * floors the result at 0, so writers that want a given effective value, such as AddSubParamNum,
 * subtract the gains before storing. GainTurnCount counts timed gains down and clears one-turn
 * gains. Raising a main parameter through AddTp or SetParamTp leaves sub-parameters unchanged,
 * while SetParam recomputes them.
 */
using UnityEngine;

public class CharacterParams
{
    /// <summary>
    /// Skill slots start empty (null) and level starts at 0; passing true to ResetSubParams fills
    /// hp and sp to their maximums.
    /// </summary>
    public CharacterParams(int powV, int tecV, int spdV, int tghV, int mtlV)
    {
        mainParams = new Param[MainParamExt.Count];
        mainParams[(int)MainParam.Power] = new Param(powV);
        mainParams[(int)MainParam.Tec] = new Param(tecV);
        mainParams[(int)MainParam.Speed] = new Param(spdV);
        mainParams[(int)MainParam.Tough] = new Param(tghV);
        mainParams[(int)MainParam.Mental] = new Param(mtlV);

        subParams = new int[SubParamsExt.Count];
        skills = new Skill[4];

        paramGains = new ParamGain[SubParamsExt.Count];
        oneTurnParamGains = new int[SubParamsExt.Count];
        // The gain arrays must hold objects before ResetSubParams runs, because its first step
        // reads hp through GetSubParamNum, which indexes subParams, paramGains and
        // oneTurnParamGains.
        ResetParamGain();
        ResetSubParams(true);

        for ( int i = 0; i < oneTurnParamGains.Length; i ++ )
        {
            oneTurnParamGains[i] = 0;
        }

        level = 0;
    }
    /// <summary>
    /// Indexed by (int)MainParam; each Param holds the value and its accumulated training points.
    /// </summary>
    public Param[] mainParams;
    /// <summary>
    /// Base values indexed by (int)SubParam, before any gain is added; read them through
    /// GetSubParamNum to get the effective value.
    /// </summary>
    public int[] subParams;
    /// <summary>
    /// Four slots; null means empty, and every lookup below skips nulls.
    /// </summary>
    public Skill[] skills;

    /// <summary>
    /// Timed modifiers, one per sub-parameter, added on every read until GainTurnCount clears them
    /// once keepCount reaches 0.
    /// </summary>
    public ParamGain[] paramGains;
    /// <summary>
    /// Modifiers that GainTurnCount resets to 0 on every call, so they last only until the next
    /// turn tick.
    /// </summary>
    public int[] oneTurnParamGains;

    /// <summary>
    /// Stays 0 unless a caller sets it; ParamMaker stores the boss tier here and reads it back to
    /// build matching minor enemies.
    /// </summary>
    public int level;

    public int GetMainParamNum( MainParam param )
    {
        return mainParams[(int)param].num;
    }

    public void SetMainParamNum( MainParam param, int value )
    {
        mainParams[(int)param].num = value;
    }

    /// <summary>
    /// Shorthands for the ResetSubParams formulas; each reads the current num of its main
    /// parameter.
    /// </summary>
    private int pow { get { return this.GetMainParamNum( MainParam.Power ); } }
    private int tec { get { return this.GetMainParamNum( MainParam.Tec ); } }
    private int spd { get { return this.GetMainParamNum( MainParam.Speed ); } }
    private int tgh { get { return this.GetMainParamNum( MainParam.Tough ); } }
    private int mtl { get { return this.GetMainParamNum( MainParam.Mental ); } }

    public int GetSubParamNum( SubParam subParam )
    {
        int index = (int)subParam;
        // Example: base armor 3, timed gain -5 and one-turn gain +1 sum to -1, which is returned
        // as 0.
        int num = subParams[index] + paramGains[index].gainNum + oneTurnParamGains[index];
        return num > 0 ? num : 0;
    }

    /// <summary>
    /// Writes only the base value; later reads still add both gains.
    /// </summary>
    public void SetSubParamNum( SubParam subParam, int value )
    {
        subParams[(int)subParam] = value;
    }

    /// <summary>
    /// Each property below reads the effective value but writes the base value, so a value read
    /// back after a write differs from it whenever a gain is active.
    /// </summary>
    public int hp
    {
        get { return GetSubParamNum( SubParam.Hp ); }
        set { SetSubParamNum( SubParam.Hp, value ); }
    }

    public int maxHp
    {
        get { return GetSubParamNum( SubParam.MaxHp ); }
        set { SetSubParamNum( SubParam.MaxHp, value ); }
    }

    public int sp
    {
        get { return GetSubParamNum( SubParam.Sp ); }
        set { SetSubParamNum( SubParam.Sp, value ); }
    }

    public int maxSp
    {
        get { return GetSubParamNum( SubParam.MaxSp ); }
        set { SetSubParamNum( SubParam.MaxSp, value ); }
    }

    public int damage
    {
        get { return GetSubParamNum( SubParam.Damage ); }
        set { SetSubParamNum( SubParam.Damage, value ); }
    }

    public int armor
    {
        get { return GetSubParamNum( SubParam.Armor ); }
        set { SetSubParamNum( SubParam.Armor, value ); }
    }

    public int hitRate
    {
        get { return GetSubParamNum( SubParam.HitRate ); }
        set { SetSubParamNum( SubParam.HitRate, value ); }
    }

    public int avoidRate
    {
        get { return GetSubParamNum( SubParam.AvoidRate ); }
        set { SetSubParamNum( SubParam.AvoidRate, value ); }
    }

    public int hitCount
    {
        get { return GetSubParamNum( SubParam.HitCount ); }
        set { SetSubParamNum( SubParam.HitCount, value ); }
    }

    public void ResetSubParams( bool hpResetFlag )
    {
        // Captured before subParams is replaced and includes active gains; when hpResetFlag is
        // false it becomes the new base hp.
        int beforeHp = hp;
        // All base values are rebuilt here, so any damage or spending stored earlier is lost,
        // except hp when hpResetFlag is false.
        subParams = new int[SubParamsExt.Count];
        //タフネスとパワーに関するパラメータ
        maxHp = (int)(Mathf.Pow( (float)tgh , 2 ) + pow * 5 + mtl * 4);

        if ( hpResetFlag )
        {
            // Reads maxHp through the getter, so an active MaxHp gain also raises the stored hp
            // base.
            hp = maxHp;
        }

        if ( !hpResetFlag )
        {
            hp = beforeHp;
        }

        //メンタル
        int beforeMaxSp = mtl + tec / 2;
        // Floor of 4: with mtl 3 and tec 1 the formula gives 3 + 0 = 3, which is raised to 4.
        maxSp = ( beforeMaxSp < 4 ) ? 4 : beforeMaxSp;
        // Sp is refilled whatever hpResetFlag says.
        sp = maxSp;

        //パワー
        int beforeDmg = pow + tgh / 2 + tec / 4;
        // All divisions here truncate as integer divisions; damage is at least 1, and the starting
        // stats give exactly 1 + 0 + 0 = 1.
        damage = beforeDmg <= 0 ? 1 : beforeDmg;

        //タフネス
        int beforeArmor = tgh / 2 + pow / 3 + mtl / 4 - 2;
        // The starting stats give 0 + 0 + 0 - 2 = -2, which is clamped to 0.
        armor = beforeArmor <= 0 ? 0 : beforeArmor;

        //テクニックと精神
        hitRate = tec + mtl / 2 + 4;

        //スピードと精神
        avoidRate = spd + tec / 4 + mtl / 4;

        // The starting stats give 0 + 0 + 0 + 1 = 1; spd 8, tec 10 and pow 20 give 2 + 1 + 2 + 1 =
        // 6.
        hitCount = spd / 4 + tec / 10 + pow / 10 + 1;
    }

    /// <summary>
    /// Replaces every timed gain with a fresh zero gain and zeroes every one-turn gain.
    /// </summary>
    public void ResetParamGain()
    {
        for ( int i = 0; i < SubParamsExt.Count; i ++ )
        {
            paramGains[i] = new ParamGain( 0, 0 );
            oneTurnParamGains[i] = 0;
        }
    }

    /// <summary>
    /// Allows at most one level-up per call. With num 2 the cost is 30, so tp 25 plus 10 becomes tp
    /// 5 and num 3, and any surplus beyond one cost stays in tp. Returns true on a level-up and
    /// does not recompute sub-parameters.
    /// </summary>
    public bool AddTp( MainParam param, int addTp )
    {
        mainParams[(int)param].tp += addTp;

        int tp = mainParams[(int)param].tp;
        int requireTp = mainParams[(int)param].GetRequireTp();
        if ( tp >= requireTp )
        {
            mainParams[(int)param].tp = tp - requireTp;
            mainParams[(int)param].num ++;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Called once per turn. A gain with keepCount 1 drops to 0 and is cleared on this call, and
    /// one set with keepCount 0 is cleared at the first call.
    /// </summary>
    public void GainTurnCount()
    {
        for ( int i = 0; i < SubParamsExt.Count; i ++ )
        {
            if ( paramGains[i].keepCount > 0 )
            {
                paramGains[i].keepCount--;
            }
            if ( paramGains[i].keepCount == 0 )
            {
                paramGains[i].gainNum = 0;
            }

            oneTurnParamGains[i] = 0;
        }
    }

    /// <summary>
    /// Counts active negative timed gains over the first five sub-parameter indices.
    /// </summary>
    public int GetDownedParams()
    {
        int downCount = 0;
        for ( int i = 0; i < 5; i ++ )
        {
            if ( paramGains[i].gainNum < 0 && paramGains[i].keepCount > 0 )
            {
                downCount++;
            }
        }

        return downCount;
    }

    /// <summary>
    /// Same scan as GetDownedParams, but counts active positive gains.
    /// </summary>
    public int GetGainedParams()
    {
        int gainCount = 0;
        for ( int i = 0; i < 5; i++ )
        {
            if ( paramGains[i].gainNum > 0 && paramGains[i].keepCount > 0 )
            {
                gainCount++;
            }
        }

        return gainCount;
    }

    /// <summary>
    /// Returns the stored ParamGain object itself, so changing it changes this character.
    /// </summary>
    public ParamGain GetGainParam( SubParam subParam )
    {
        return paramGains[(int)subParam];
    }

    public int GetOneTurnGainParam( SubParam subParam )
    {
        return oneTurnParamGains[(int)subParam];
    }

    /// <summary>
    /// Ten per point of every main parameter; the starting stats 1, 1, 1, 1, 3 give 70.
    /// </summary>
    public int GetMaxExp()
    {
        int exp = 0;
        for ( int i = 0; i < MainParamExt.Count; i ++ )
        {
            exp += mainParams[i].num * 10;
        }

        return exp;
    }

    /// <summary>
    /// Returns the live Param rather than a copy, so writing num or tp through it changes this
    /// character.
    /// </summary>
    public Param GetParamClass( MainParam param )
    {
        return mainParams[(int)param];
    }

    public Param GetParamClass( TrainingMenu menu )
    {
        return GetParamClass( menu.GetMainParam() );
    }

    /// <summary>
    /// The first non-null skill with that action decides the result; returns 0 when none matches.
    /// </summary>
    public int GetSkillLevel( ActionList action )
    {
        for ( int i = 0; i < skills.Length; i++ )
        {
            if ( skills[i] == null )
            {
                continue;
            }
            if ( skills[i].action == action )
            {
                return skills[i].level;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns GetSp of the first skill with that action whose level equals the given level. Skills
    /// with the same action at other levels are skipped, and 0 comes back when none matches.
    /// </summary>
    public int GetSkillSp( ActionList action, int level )
    {
        for ( int i = 0; i < skills.Length; i ++ )
        {
            if ( skills[i] == null )
            {
                continue;
            }
            if ( skills[i].action == action && skills[i].level != level )
            {
                continue;
            }
            if ( skills[i].action == action )
            {
                return skills[i].GetSp();
            }
        }

        return 0;
    }

    /// <summary>
    /// Overwrites any existing timed gain instead of stacking on it.
    /// </summary>
    public void SetGainParam( SubParam subParam, int num, int keepCount )
    {
        paramGains[(int)subParam].gainNum = num;
        paramGains[(int)subParam].keepCount = keepCount;
    }

    /// <summary>
    /// Also overwrites; the value is cleared on the next GainTurnCount.
    /// </summary>
    public void SetOneTurnGainParam( SubParam subParam, int num )
    {
        oneTurnParamGains[(int)subParam] = num;
    }

    /// <summary>
    /// Clamps against the base MaxHp, not the effective one, and stores the value directly as the
    /// base, with no gain subtracted: with a base maxHp of 18, an input of 25 stores 18 and -3
    /// stores 0.
    /// </summary>
    public void SetHp( int value )
    {
        //上限値以上なら上限値にする
        int maxHp = this.subParams[(int)SubParam.MaxHp];
        if ( value >= maxHp )
        {
            value = maxHp;
        }

        //0未満なら0にする //こんなことになった時点でガメオベラだがとにかくエラー吐かないように
        if ( value <= 0 )
        {
            value = 0;
        }

        this.subParams[(int)SubParam.Hp] = value;
    }

    /// <summary>
    /// Works on the effective value. It clamps the sum at 0 below and, for Hp and Sp, at the
    /// effective maximum above; for any other sub-parameter the upper bound is the current value,
    /// so a positive value leaves it unchanged. Example: hp base 10 with a +2 gain reads 12; adding
    /// 10 against maxHp 18 stores 16 so the read gives 18, and adding -20 stores -2 so the read
    /// gives 0.
    /// </summary>
    public int AddSubParamNum( int value, SubParam subParam )
    {
        int currentValue = GetSubParamNum( subParam );
        // The base value is stored, so the gains counted in currentValue are taken back off.
        int gainValue = paramGains[(int)subParam].gainNum + oneTurnParamGains[(int)subParam];
        int maxValue = currentValue;
        if ( subParam == SubParam.Hp )
        {
            maxValue = GetSubParamNum( SubParam.MaxHp );
        }
        else if ( subParam == SubParam.Sp )
        {
            maxValue = GetSubParamNum( SubParam.MaxSp );
        }

        if ( currentValue + value <= 0 )
        {
            // Storing -gainValue makes the effective read exactly 0 while the gains stay in place.
            SetSubParamNum( subParam, -gainValue );
        }
        else if ( currentValue + value >= maxValue )
        {
            SetSubParamNum( subParam, maxValue - gainValue );
        }
        else
        {
            SetSubParamNum( subParam, currentValue + value - gainValue );
        }

        return GetSubParamNum( subParam );
    }

    public int AddHp( int value )
    {
        return AddSubParamNum( value, SubParam.Hp );
    }

    public int AddSp( int value )
    {
        return AddSubParamNum( value, SubParam.Sp );
    }

    /// <summary>
    /// Subtracts by adding the negated value, so the same clamping applies.
    /// </summary>
    public int SubSubParamNum( int value, SubParam subParam )
    {
        return AddSubParamNum( -value, subParam );
    }

    public int SubHp( int value )
    {
        return SubSubParamNum( value, SubParam.Hp );
    }

    public int SubSp( int value )
    {
        return SubSubParamNum( value, SubParam.Sp );
    }

    /// <summary>
    /// Writes the effective maxHp as the base hp; any active Hp gain is added on top when hp is
    /// read.
    /// </summary>
    public void SetMaxHp()
    {
        hp = maxHp;
    }

    public void SetMaxSp()
    {
        sp = maxSp;
    }

    /// <summary>
    /// Sets the value directly, then rebuilds sub-parameters keeping the current hp; sp is
    /// refilled.
    /// </summary>
    public void SetParam( MainParam param, int num )
    {
        mainParams[(int)param].num = num;

        ResetSubParams( false );
    }
    /// <summary>
    /// Unlike AddTp, this replaces tp instead of adding to it, then runs the same single level-up
    /// check.
    /// </summary>
    public bool SetParamTp( MainParam param, int setTp )
    {
        mainParams[(int)param].tp = setTp;

        int tp = mainParams[(int)param].tp;
        int requireTp = mainParams[(int)param].GetRequireTp();
        if ( tp >= requireTp )
        {
            mainParams[(int)param].tp = tp - requireTp;
            mainParams[(int)param].num ++;

            return true;
        }

        return false;
    }

    /// <summary>
    /// num must be 0 to 3. Stores a copy made by the Skill copy constructor, which shares
    /// learnParams with the source; changes to level or tp on the copy stay local.
    /// </summary>
    public void SetSkill( int num, Skill skill )
    {
        if ( skill == null )
        {
            skills[num] = null;
            return;
        }

        skills[num] = new Skill( skill );
    }

    /// <summary>
    /// Same clamping as SetHp, against the base MaxSp.
    /// </summary>
    public void SetSp( int value )
    {
        //上限値以上なら上限値にする
        int maxSp = this.subParams[(int)SubParam.MaxSp];
        if ( value >= maxSp )
        {
            value = maxSp;
        }
        //0未満なら0にする //こんなことになった時点でガメオベラだがとにかくエラー吐かないように
        if ( value <= 0 )
        {
            value = 0;
        }

        this.subParams[(int)SubParam.Sp] = value;
    }

    /// <summary>
    /// Param menus cost the Param's next level. Skill menus require the character to already hold a
    /// skill for the menu's action, because GetSkill returns null otherwise. Other menus cost 0.
    /// </summary>
    public int GetRequiredTp( TrainingMenu menu )
    {
        if ( menu.IsParamMenu() )
        {
            Param param = GetParamClass( menu );
            return param.GetRequireTp();
        }

        if ( menu.IsSkillMenu() )
        {
            Skill skill = GetSkill( menu );
            return skill.GetRequireTp();
        }

        return 0;
    }

    /// <summary>
    /// Returns the first non-null match, or null.
    /// </summary>
    public Skill GetSkill( ActionList action )
    {
        for ( int i = 0; i < skills.Length; i ++ )
        {
            if ( skills[i] == null )
            {
                continue;
            }
            if ( skills[i].action == action )
            {
                return skills[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Direct slot access; may return null.
    /// </summary>
    public Skill GetSkill( int num )
    {
        return skills[num];
    }

    public Skill GetSkill( TrainingMenu menu )
    {
        return GetSkill( menu.GetActionList() );
    }

    /// <summary>
    /// Finds the highest value, then returns the lowest-indexed main parameter holding it, so ties
    /// go to the earlier enum index.
    /// </summary>
    public MainParam GetMaxParams()
    {
        int powNum = GetMainParamNum( MainParam.Power );
        int spdNum = GetMainParamNum( MainParam.Speed );
        int tecNum = GetMainParamNum( MainParam.Tec );
        int tghNum = GetMainParamNum( MainParam.Tough );
        int mtlNum = GetMainParamNum( MainParam.Mental );

        int maxNum = 0;

        maxNum = Mathf.Max( powNum, spdNum );
        maxNum = Mathf.Max( maxNum, tecNum );
        maxNum = Mathf.Max( maxNum, tghNum );
        maxNum = Mathf.Max( maxNum, mtlNum );

        for ( int i = 0; i < MainParamExt.Count; i ++ )
        {
            if ( maxNum == GetMainParamNum( (MainParam)i ) )
            {
                return (MainParam)i;
            }
        }

        return MainParam.Power;
    }

    /// <summary>
    /// Entry 0 comes from GetMaxParams. Entry 1 is the highest of the rest by strict comparison
    /// starting from 0, so ties keep the lowest index; if every other value is 0 or less, entry 1
    /// stays at the enum's zero value.
    /// </summary>
    public MainParam[] GetAddedParams()
    {
        MainParam[] maxParams = new MainParam[2];

        maxParams[0] = GetMaxParams();
        int secondMax = 0;
        int current = 0;

        for ( int i = 0; i < MainParamExt.Count; i ++ )
        {
            if ( (int)maxParams[0] == i )
            {
                continue;
            }
            current = GetMainParamNum( (MainParam)i );
            if ( current > secondMax )
            {
                secondMax = current;
                maxParams[1] = (MainParam)i;
            }
        }

        return maxParams;
    }

    /// <summary>
    /// Effective hp over effective maxHp, e.g. 9 / 18 = 0.5.
    /// </summary>
    public float GetHpRate()
    {
        return (float)hp / (float)maxHp;
    }

    /// <summary>
    /// Same ratio, for sp.
    /// </summary>
    public float GetSpRate()
    {
        return (float)sp / (float)maxSp;
    }
}
