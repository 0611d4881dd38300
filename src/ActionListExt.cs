/// <summary>
/// Maps each ActionList value to its per-action data: skill definition, category, icon path, title,
/// training menu, affected sub-parameter, judging parameter and two tip lines. Every method builds
/// its own 19-entry table on each call and returns the entry at the enum's integer value. The
/// tables are therefore parallel: position n in every table describes the same action, so adding,
/// removing or reordering an ActionList member means editing each table at the same position. A
/// value outside 0–18 makes the array index throw IndexOutOfRangeException.
/// </summary>
public static class ActionListExt {
	/// <summary>
	/// Builds a fresh Skill for every row, each bound to the passed action, and returns only the
	/// one at the action's index.
	/// </summary>
	public static Skill GetSkill( this ActionList action ) {
		Skill[] skills = new Skill[] {
			new Skill( action, MainParam.None, 0, 0, 0, new int[] { 0 } ),	// None
			new Skill( action, MainParam.None, 0, 0, 0, new int[] { 0 } ),	// Defense
			new Skill( action, MainParam.Power, 0, 0, 2, new int[] { 3, 5, 7 } ),	// AttackPower
			new Skill( action, MainParam.Tec, 0, 0, 2, new int[] { 3, 5, 7 } ),	// AttackTec
			new Skill( action, MainParam.Speed, 0, 0, 2, new int[] { 3, 5, 7 } ),	// AttackSpeed
			new Skill( action, MainParam.Mental, 0, 0, 2, new int[] { 3, 5, 7 } ),	// AttackMental
			new Skill( action, MainParam.Power, 0, 0, 1, new int[] { 2, 4, 5 } ),	// GainPower
			new Skill( action, MainParam.Tec, 0, 0, 1, new int[] { 2, 4, 6 } ),	// GainTec
			new Skill( action, MainParam.Speed, 0, 0, 1, new int[] { 2, 4, 6 } ),	// GainSpeed
			new Skill( action, MainParam.Tough, 0, 0, 1, new int[] { 2, 4, 6 } ),	// GainTough
			new Skill( action, MainParam.Tough, 0, 0, 2, new int[] { 3, 5, 7 } ),	// GainHp
			new Skill( action, MainParam.Mental, 0, 0, 2, new int[] { 3, 5, 7 } ),	// GainSp
			new Skill( action, MainParam.Power, 0, 0, 1, new int[] { 2, 4, 6 } ),	// DownPower
			new Skill( action, MainParam.Tec, 0, 0, 1, new int[] { 2, 4, 6 } ),	// DownTec
			new Skill( action, MainParam.Speed, 0, 0, 1, new int[] { 2, 4, 6 } ),	// DownSpeed
			new Skill( action, MainParam.Tough, 0, 0, 1, new int[] { 2, 4, 6 } ),	// DownTough
			new Skill( action, MainParam.Tough, 0, 0, 1, new int[] { 2, 4, 6 } ),	// ChargeHp
			new Skill( action, MainParam.Mental, 0, 0, 1, new int[] { 2, 4, 6 } ),	// ChargeSp
			new Skill( action, MainParam.None, 0, 0, 0, new int[] { 0 } ),	// EnemyNormalAttack
		};

		return skills[ (int)action ];
	}

	/// <summary>
	/// Position 1 is Diffence, positions 0 and 2–5 are Attack, 6–11 Gain, 12–15 Down and 16–17
	/// Charge, and the final entry is None.
	/// </summary>
	public static ActionType GetActionType( this ActionList action ) {
		ActionType[] actionTypes = new ActionType[] {
			ActionType.Attack,
			ActionType.Diffence,
			ActionType.Attack,
			ActionType.Attack,
			ActionType.Attack,
			ActionType.Attack,
			ActionType.Gain,
			ActionType.Gain,
			ActionType.Gain,
			ActionType.Gain,
			ActionType.Gain,
			ActionType.Gain,
			ActionType.Down,
			ActionType.Down,
			ActionType.Down,
			ActionType.Down,
			ActionType.Charge,
			ActionType.Charge,
			ActionType.None,
		};

		return actionTypes[ (int)action ];
	}

	/// <summary>
	/// Returns a Resources path built from the folder prefix and the icon name, so value 3 yields
	/// "Images/Icons/icon_skill_tec_attack". Positions 9 and 10 share one icon, and the final entry
	/// adds no name, so only the folder comes back.
	/// </summary>
	public static string GetIconPath( this ActionList action ) {
		string[] icons = new string[] {
			"icon_subparam_damage",
			"icon_subparam_armor",
			"icon_skill_power_attack",
			"icon_skill_tec_attack",
			"icon_skill_speed_attack",
			"icon_skill_mental_break",
			"icon_skill_power_gain",
			"icon_skill_tec_gain",
			"icon_skill_speed_gain",
			"icon_skill_tough_gain",
			"icon_skill_tough_gain",
			"icon_skill_mental_gain",
			"icon_skill_power_break",
			"icon_skill_tec_break",
			"icon_skill_speed_break",
			"icon_skill_tough_break",
			"icon_skill_tough_recover",
			"icon_skill_mental_recover",
			string.Empty,
		};

		return "Images/Icons/" + icons[ (int)action ];
	}

	/// <summary>
	/// The final entry yields an empty title.
	/// </summary>
	public static string GetTitle( this ActionList action ) {
		string[] titles = new string[] {
			"攻撃",
			"防御",
			"力攻撃",
			"技攻撃",
			"速攻撃",
			"心攻撃",
			"力増強",
			"技増強",
			"速増強",
			"体増強",
			"体再生",
			"心励起",
			"力減退",
			"技減退",
			"速減退",
			"体減退",
			"体回復",
			"心回復",
			string.Empty,
		};

		return titles[ (int)action ];
	}

	/// <summary>
	/// Positions 0, 1 and the final entry map to TrainingMenu.None.
	/// </summary>
	public static TrainingMenu GetTrainingMenu( this ActionList action ) {
		TrainingMenu[] trainingMenus = new TrainingMenu[] {
			TrainingMenu.None,
			TrainingMenu.None,
			TrainingMenu.DamageAttack,
			TrainingMenu.CriticalAttack,
			TrainingMenu.RushAttack,
			TrainingMenu.SpAttack,
			TrainingMenu.DamageGain,
			TrainingMenu.HitGain,
			TrainingMenu.AvoidRateGain,
			TrainingMenu.ArmorGain,
			TrainingMenu.HpGain,
			TrainingMenu.SpGain,
			TrainingMenu.DamageDown,
			TrainingMenu.HitDown,
			TrainingMenu.AvoidRateDown,
			TrainingMenu.ArmorDown,
			TrainingMenu.HpCharge,
			TrainingMenu.SpCharge,
			TrainingMenu.None,
		};

		return trainingMenus[ (int)action ];
	}

	/// <summary>
	/// Gain and Down entries at the same offset share a SubParam, so 6 and 12 are both Damage; the
	/// direction of the change comes from GetActionType, not from this value. Attacks and Defense
	/// map to None.
	/// </summary>
	public static SubParam GetEffectSubParam( this ActionList action ) {
		SubParam[] subParams = new SubParam[] {
			SubParam.None,
			SubParam.None,
			SubParam.None,
			SubParam.None,
			SubParam.None,
			SubParam.None,
			SubParam.Damage,
			SubParam.HitRate,
			SubParam.AvoidRate,
			SubParam.Armor,
			SubParam.MaxHp,
			SubParam.MaxSp,
			SubParam.Damage,
			SubParam.HitRate,
			SubParam.AvoidRate,
			SubParam.Armor,
			SubParam.Hp,
			SubParam.Sp,
			SubParam.None,
		};

		return subParams[ (int)action ];
	}

	/// <summary>
	/// Each entry equals the MainParam passed to the same position's Skill in GetSkill, so the two
	/// tables must be edited together.
	/// </summary>
	public static MainParam GetJudgeParam( this ActionList action ) {
		MainParam[] judgeParams = new MainParam[] {
			MainParam.None,
			MainParam.None,
			MainParam.Power,
			MainParam.Tec,
			MainParam.Speed,
			MainParam.Mental,
			MainParam.Power,
			MainParam.Tec,
			MainParam.Speed,
			MainParam.Tough,
			MainParam.Tough,
			MainParam.Mental,
			MainParam.Power,
			MainParam.Tec,
			MainParam.Speed,
			MainParam.Tough,
			MainParam.Tough,
			MainParam.Mental,
			MainParam.None,
		};

		return judgeParams[ (int)action ];
	}

	/// <summary>
	/// Keeps two tip lines per action in a 19-by-2 table and returns both columns of the action's
	/// row as a new two-element array. The first row's second line is empty.
	/// </summary>
	public static string[] GetTips( this ActionList action ) {
		string[,] tips = new string[,] {
			{ "通常の攻撃です！"			, string.Empty },
			{ "防御です！"					, "一時的に防御力が上がりますよ！" },
			{ "ダメージを増加させる技です！", "LVと同じ回数攻撃します！" },
			{ "命中増加＋アーマー半減攻撃！", "LVと同じ回数攻撃します！" },
			{ "怒涛の連続攻撃です！"		, "一発あたりは軽めです！" },
			{ "相手のSPを減少させます！"	, "通常ダメージも与えます！" },
			{ "攻撃力低下効果を打ち消して", "攻撃力を増加させます！" },
			{ "命中力低下効果を打ち消して", "命中力を増加させます！" },
			{ "回避力低下効果を打ち消して", "回避力を増加させます！" },
			{ "防御力低下効果を打ち消して", "防御力を増加させます！" },
			{ "ターン毎にHPが回復します！", "長期戦が有利になるかも？" },
			{ "ターン毎のSP回復量が増えます！", "どんどんスキルを使いましょう！" },
			{ "攻撃力増加効果を打ち消して", "攻撃力を低下させます！" },
			{ "命中力増加効果を打ち消して", "命中力を低下させます！" },
			{ "回避力増加効果を打ち消して", "回避力を低下させます！" },
			{ "防御力増加効果を打ち消して", "防御力を低下させます！" },
			{ "HPを回復します！"			, "過信は禁物ですよ！" },
			{ "SPを回復します！"			, "スキルをどんどん使えますよ！" },
			{ "あれ？\u3000なんでしたっけ？"		, "……なんでしょうね？" },
		};

		return new string[] { tips[ (int)action, 0 ], tips[ (int)action, 1 ] };
	}
}
