/// <summary>
/// Maps each TrainingMenu to its parameter, skill action, icon path, title and two-line tip by
/// indexing parallel tables with the menu's integer value, and classifies menus as parameter,
/// skill, rest or down. Each table holds 24 entries in the same order: five parameters, four
/// attacks, six gains, six downs or recoveries, then rest, down and none. Adding or reordering a
/// menu value means updating every table together, or lookups return another menu's data or go out
/// of range.
/// </summary>
public static class TrainingMenuExt
{
	// メニューからパラティニングパターンを取得
	public static MainParam GetMainParam(this TrainingMenu menu)
	{
		// Menus after Mental have no parameter; the rest index the array directly, so menu value 1
		// gives MainParam.Tec.
		if (TrainingMenu.Mental < menu) return MainParam.None;

		MainParam[] mainParams =
		{
			MainParam.Power,
			MainParam.Tec,
			MainParam.Speed,
			MainParam.Tough,
			MainParam.Mental,
		};

		return mainParams[(int)menu];
	}

	// メニューからスキルパターンを取得
	public static ActionList GetActionList(this TrainingMenu menu)
	{
		ActionList[] skills =
		{
			ActionList.None,
			ActionList.None,
			ActionList.None,
			ActionList.None,
			ActionList.None,

			ActionList.DamageAttack,
			ActionList.CriticalAttack,
			ActionList.RushAttack,
			ActionList.SpAttack,

			ActionList.DamageGain,
			ActionList.HitGain,
			ActionList.AvoidRateGain,
			ActionList.ArmorGain,
			ActionList.HpGain,
			ActionList.SpGain,

			ActionList.DamageDown,
			ActionList.HitDown,
			ActionList.AvoidRateDown,
			ActionList.ArmorDown,
			ActionList.HpCharge,
			ActionList.SpCharge,

			ActionList.None,
			ActionList.None,
			ActionList.None,
		};
		// Parameter and rest entries map to ActionList.None, so only skill menus yield an action.
		return skills[(int)menu];
	}

	// メニューからアイコン画像のパスを取得
	public static string GetIconPath(this TrainingMenu menu)
	{
		string[] iconNames =
		{
			"icon_param_power",
			"icon_param_tech",
			"icon_param_speed",
			"icon_param_tough",
			"icon_param_mental",

			"icon_skill_power_attack",
			"icon_skill_tec_attack",
			"icon_skill_speed_attack",
			"icon_skill_mental_break",

			"icon_skill_power_gain",
			"icon_skill_tec_gain",
			"icon_skill_speed_gain",
			"icon_skill_tough_gain",
			"icon_skill_tough_gain",		// 機能は体増強に準拠
			"icon_skill_mental_gain",

			"icon_skill_power_break",
			"icon_skill_tec_break",
			"icon_skill_speed_break",
			"icon_skill_tough_break",
			"icon_skill_tough_recover",		// 機能は体回復に準拠
			"icon_skill_mental_recover",

			"icon_rest",
			"icon_rest",
			string.Empty
		};
		// The result is a relative path, as passed to Resources.Load when a schedule icon is set.
		return "Images/Icons/" + iconNames[(int)menu];
	}

	// メニューから説明タイトルを取得
	public static string GetTitle(this TrainingMenu menu)
	{
		string[] titles =
		{
			"力",
			"技",
			"速",
			"体",
			"心",

			"力攻撃",
			"技攻撃",
			"速攻撃",
			"心攻撃",

			"力増強",
			"技増強",
			"速増強",
			"体増強",
			"体再生",
			"心増強",

			"力減退",
			"技減退",
			"速減退",
			"体減退",
			"体回復",
			"心回復",

			"休",
			"ダウン",
			"なし"
		};
		// An index outside the 24 entries throws IndexOutOfRangeException.
		return titles[(int)menu];
	}

	// メニューから説明文を取得
	public static string[] GetTips(this TrainingMenu menu)
	{
		var tips = new string[24,2]
		{
			{ "力を上げるトレーニングです！", "ダメージやHPが上がります！" },
			{ "技を磨くスパーリングです！", "命中や回避、攻撃回数がUPです！" },
			{ "速さを上げるなわとび特訓です！", "回避や攻撃回数が上がります！" },
			{ "体力を上げるには走り込みです！", "HPやアーマーが上がります！" },
				{ "奥義を極める精神集中です！", "SPや、ほとんど全部に影響します！" },

			{ "ダメージを増加させる技です！", "LVと同じ回数攻撃します！" },
			{ "防御力無視ダメージを与えます！", "LVと同じ回数攻撃します！" },
			{ "怒涛の連続攻撃です！", "一発あたりは軽めです！" },
			{ "相手のSPを減少させる攻撃です！", "通常ダメージも与えます！" },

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
			{ "HPを回復します！", "過信は禁物ですよ！" },
			{ "SPを回復します！", "スキルをどんどん使えますよ！" },

			{ "ゆっくり休憩です！", "HPを回復させましょう！" },
			{ "先輩……。無理は禁物です……！", "今はゆっくり休んでください！" },
			{ "特になにもしません！", string.Empty }
		};

		// Copies the row's two cells into a new array; the table is rebuilt on each call.
		return new[] { tips[(int)menu, 0], tips[(int)menu, 1] };
	}

	// パラメータ強化メニューか？
	public static bool IsParamMenu(this TrainingMenu menu)
	{
		return menu <= TrainingMenu.Mental;
	}

	// スキルセット強化メニューか？
	public static bool IsSkillMenu(this TrainingMenu menu)
	{
		// True only for values strictly between Mental and Rest, which are the attack, gain and
		// down skill menus.
		if (menu <= TrainingMenu.Mental) return false;
		if (menu < TrainingMenu.Rest) return true;

		return false;
	}

	// “休”または“ダウン”メニューか？
	public static bool IsRestOrDown(this TrainingMenu menu)
	{
		// Covers Rest and above, except None.
		return TrainingMenu.Rest <= menu && menu != TrainingMenu.None;
	}

	// “休”メニューか？
	public static bool IsRest(this TrainingMenu menu)
	{
		return menu == TrainingMenu.Rest;
	}

	// “ダウン”メニューか？
	public static bool IsDown(this TrainingMenu menu)
	{
		return menu == TrainingMenu.Down;
	}
}
