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
