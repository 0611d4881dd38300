/// <summary>
/// Carries one queued battle action: which action, which side performs it, which side it is aimed
/// at, and the skill level. The constructor's defaults describe a no-op action by the player aimed
/// at the enemy. The factory methods are thin wrappers over the constructor. All but the attack
/// factory fix the target to the enemy, so only attack data can name another target.
/// </summary>
public class ActionExecData
{
	public ActionList action;
	public TargetCharacters actor;
	public TargetCharacters target;
	public int level;

	public ActionExecData (ActionList actionV = ActionList.None, TargetCharacters actorV = TargetCharacters.Player, TargetCharacters targetV = TargetCharacters.Enemy, int levelV = 0)
	{
		action = actionV;
		actor = actorV;
		target = targetV;
		level = levelV;
	}

	public static ActionExecData CreateAttackData(ActionList action, TargetCharacters actor, TargetCharacters target, int level){
		return new ActionExecData (action, actor, target, level);
	}

	public static ActionExecData CreateParamSkillData(ActionList action, TargetCharacters actor, int level){
		return new ActionExecData (action, actor, TargetCharacters.Enemy, level);
	}

	public static ActionExecData CreateChargeSkillData(ActionList action, TargetCharacters actor, int level){
		return new ActionExecData (action, actor, TargetCharacters.Enemy, level);
	}

	public static ActionExecData CreateDiffenceData(ActionList action, TargetCharacters actor, int level){
		return new ActionExecData (action, actor, TargetCharacters.Enemy, level);
	}

	public static ActionExecData CreateGainData(ActionList action, TargetCharacters actor, int level){
		return new ActionExecData (action, actor, TargetCharacters.Enemy, level);
	}
}
