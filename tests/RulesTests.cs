using System;
using System.Linq;
using Xunit;

/// <summary>The rules the jobs rest on, through the game's own tables and dice.</summary>
[Collection("InProcess")]
public class RulesTests {
	/// <summary>A skill menu and its skill name each other and share one icon.</summary>
	[Fact]
	public void SkillMenusAndSkillsMapBothWays() {
		foreach (TrainingMenu menu in Enum.GetValues<TrainingMenu>()) {
			ActionList action = menu.GetActionList();
			Assert.Equal(menu.IsSkillMenu(), action != ActionList.None);
			Assert.Equal(menu.IsParamMenu(), menu.GetMainParam() != MainParam.None);
			if (menu.IsSkillMenu()) {
				Assert.Equal(menu, action.GetTrainingMenu());
				Assert.Equal(menu.GetIconPath(), action.GetIconPath());
			}
		}
	}

	/// <summary>
	/// Each opponent's skills are those of its own level: the first (level 0) has one at LV 1, and
	/// no boss has one left at LV 0. Every skill of a parameter can be drawn, Mental's third too.
	/// </summary>
	[Fact]
	public void OpponentsGetTheSkillsOfTheirLevelDrawnFromEverySkillOfTheParameter() {
		UnityEngine.Random.InitState(5);
		CharacterParams[] all = ParamMaker.GetAllCharacterParams();
		Assert.Equal(new[] { 1 }, all[1].skills.Where(s => s != null).Select(s => s.level));
		for (int i = 1; i < 9; i++) {
			Assert.All(all[i].skills.Where(s => s != null), s => Assert.True(s.level > 0, all[i].level + ": " + s.action));
		}
		var mental = Enumerable.Range(0, 50).Select(n => Skill.GetSkillFromParam(MainParam.Mental, new Skill[4], 1, all[8]).action);
		Assert.Equal(new[] { ActionList.SpAttack, ActionList.SpGain, ActionList.SpCharge }, mental.Distinct().OrderBy(a => a));
	}

	/// <summary>Dice are 1 to 6 and a face at or below the rate succeeds.</summary>
	[Fact]
	public void DiceSucceedAtOrBelowTheRate() {
		UnityEngine.Random.InitState(3);
		JudgeResult all = Judge.JudgeWithRate(200, 6);
		Assert.Equal(200, all.result);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, all.diceNum.Distinct().OrderBy(n => n));
		Assert.Equal(0, Judge.JudgeWithRate(50, 0).result);
		JudgeResult some = Judge.JudgeDefault(200);
		Assert.Equal(some.diceNum.Count(n => n <= 4), some.result);
	}
}
