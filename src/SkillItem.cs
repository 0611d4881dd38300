/*
 * One row in the learnable-skill list. InitWithSkill shows a skill's level, tp progress, title and
 * icon and keeps its TrainingMenu. SelectItem passes that menu to the TrainingScheduler found in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillItem : MonoBehaviour {
	[SerializeField]
	private Image icon;
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private Text tpText;
	[SerializeField]
	private GuageMask mask;

	private TrainingMenu menu;
	private TrainingScheduler trainingScheduler;

	public void InitWithSkill(Skill skill) {
		menu = skill.action.GetTrainingMenu ();
		levelText.text = "LV " + skill.level;
		float maskNum;
		// Below level 3 the gauge shows progress; for example, tp 5 of 20 gives "5/20" and 0.25.
		// At level 3 or above it shows require/require and a full gauge.
		if (skill.level < 3) {
			int requireTp = skill.GetRequireTp ();
			tpText.text = skill.tp + "/" + requireTp;
			maskNum = (float)skill.tp / (float)requireTp;
		} else {
			int requireTp = skill.GetRequireTp ();
			tpText.text = requireTp + "/" + requireTp;
			maskNum = 1;
		}
		
		mask.ChangeWidth (maskNum);
		title.text = skill.action.GetTitle ();		
		// The icon comes from the skill's training menu, not from the action directly.
		string path = ActionListExt.GetTrainingMenu (skill.action).GetIconPath ();

		Sprite sprite = Resources.Load<Sprite> (path);
		icon.sprite = sprite;
	}

	public void SelectItem() {
		trainingScheduler.SetTrainingSchedule (menu);
	}

	void Start () {		
		trainingScheduler = FindObjectOfType (typeof(TrainingScheduler)) as TrainingScheduler;	
	}
}
