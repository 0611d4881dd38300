/*
 * Owns the skill tab. InitItems rebuilds the learnable-skill rows. The open and close methods
 * create and destroy the SkillSetWindow prefab under GeneralCanvas, swap the tips, and hide or
 * restore the MenuManager tabs. The window's own Close calls CloseSkillSetWindow, which destroys
 * the instance held in skillSetWindow.
 */
using UnityEngine;

public class SkillMenu : MonoBehaviour {
	[SerializeField]
	private GameObject scrollContentObject;
	private TrainingManager trainingManager;
	private SkillSetWindow skillSetWindow;
	private TipsManager tipsManager;
	private MenuManager menuManager;
	private static string skillItemPath = "Prefabs/Training/SkillItem";
	private DataManager dataManager { get { return DataManager.GetInstance (); } }
	private ParamData paramData { get { return dataManager.paramData; } }

	void Start () {		
		trainingManager = FindObjectOfType (typeof(TrainingManager)) as TrainingManager;	
		tipsManager = FindObjectOfType (typeof(TipsManager)) as TipsManager;
		menuManager = FindObjectOfType (typeof(MenuManager)) as MenuManager;	
	}

	public void InitItems () {
		var skills = paramData.GetLearnableSkills ();
		//前回のを先に消す
		foreach (Transform child in scrollContentObject.transform) {
			// Only children carrying a SkillItem are removed, so any other objects under the
			// scroll content stay.
			if (null != child.gameObject.GetComponent<SkillItem> () ){
				Destroy (child.gameObject);
			}				
		}
		for (int i = 0; i < skills.Count; i++) {						
			GameObject skillItemPrefab = Resources.Load<GameObject> (skillItemPath);
			GameObject skillItem = Instantiate (skillItemPrefab, scrollContentObject.transform.position, Quaternion.identity);
			skillItem.transform.SetParent (scrollContentObject.transform, false);
			SkillItem item = skillItem.GetComponent<SkillItem> ();
			item.InitWithSkill (skills[i]);
		}
	}

	public void OpenSkillSetWindow() {
		menuManager.HideTabs ();
		SkillSetWindow skillSetWindowPrefab = Resources.Load ("Prefabs/Training/SkillSetWindow", typeof(SkillSetWindow)) as SkillSetWindow;
		GameObject generalCanvas = GameObject.Find ("GeneralCanvas");
		skillSetWindow = Instantiate (skillSetWindowPrefab, generalCanvas.transform);
		skillSetWindow.gameObject.SetActive (true);
		tipsManager.ShowSetSkillTips ();
	}

	public void CloseSkillSetWindow() {
		Destroy (skillSetWindow.gameObject);
		tipsManager.ShowTrainingTips ();
		// ShowTabs re-applies the weekday rule instead of restoring whichever tabs were visible
		// before the window opened.
		menuManager.ShowTabs ();
	}
}
