/*
 * One training-parameter row. Init draws the level, the tp progress and a gauge for the main
 * parameter tied to its TrainingMenu. A tap schedules that menu through the scheduler of the
 * TrainingManager found in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamItem : MonoBehaviour {
	[SerializeField]
	private TrainingMenu menu;

	[SerializeField]
	private Text levelText;
	[SerializeField]
	private Text tpText;
	[SerializeField]
	private GuageMask mask;
	private TrainingManager trainingManager;
	private TrainingScheduler scheduler { get { return trainingManager.trainingScheduler; } }
	private DataManager dataManager { get { return DataManager.GetInstance (); } }
	private ParamData paramData { get { return dataManager.paramData; } }

    public TrainingMenu GetMenu() {
	    return menu;
    }

	public void Init () {
		Param param = paramData.GetPcMainParam (menu.GetMainParam());
		levelText.text = "LV " + param.num;
		int requireTp = param.GetRequireTp ();
		int tp = param.tp;
		tpText.text = tp + "/" + requireTp;

		// Casting both values to float keeps the fraction: tp 30 of 120 gives 0.25, where integer
		// division would give 0.
		mask.ChangeWidth ((float)tp/(float)requireTp);
	}

	public void SelectItem() {
		scheduler.SetTrainingSchedule (menu);
	}
	void Start () {		
		trainingManager = FindObjectOfType (typeof(TrainingManager)) as TrainingManager;	
	}
}
