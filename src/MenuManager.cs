/*
 * Switches the training screen's menus and tabs. menues is indexed by TrainingMode, and
 * currentMode remembers which menu is shown so SetMenuMode can hide it. ShowTabs picks the visible
 * tabs by weekday, and entering the Training or Skill menu refreshes its list.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

	[SerializeField]
	private GameObject[] menues;
	[SerializeField]
	private ParamMenu paramMenu;
	[SerializeField]
	private SkillMenu skillMenu;
	[SerializeField]
	private TrainingTab[] tabs;
	[SerializeField]
	private DataWindow dataWindow;
	private TrainingMode currentMode;
	private DataManager dataManager { get { return DataManager.GetInstance (); } }
	private StoryData storyData { get { return dataManager.storyData; } }

	void Start () {
		currentMode = TrainingMode.Training;
	}
	public void InitStartTraining () {
		ShowTabs ();
		dataWindow.Init ();
		menues [(int)TrainingMode.Training].gameObject.SetActive (true);
		paramMenu.ResetItems ();		
	}

	public void HideExecTraining() {
		HideTabs ();		
		HideMenus ();
	}

	public void HideMenus() {
		for (int i = 0; i < menues.Length; i++) {
			menues [i].gameObject.SetActive (false);
		}
	}

	public void HideTabs() {
		for (int i = 0; i < tabs.Length; i++) {
			tabs [i].gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Expects at least five tabs. On a weekend tabs 0 to 3 show, and tab 4 shows only once the
	/// special story is cleared. On other days only tabs 0 to 2 show.
	/// </summary>
	public void ShowTabs() {		
		if (Common.IsWeekEnd ()) {
			tabs[0].gameObject.SetActive(true);
			tabs[1].gameObject.SetActive(true);
			tabs[2].gameObject.SetActive(true);
			tabs[3].gameObject.SetActive(true);

			tabs[4].gameObject.SetActive(false);
			if (storyData.specialCleared) {
				tabs[4].gameObject.SetActive(true);
			}
		} else {
			tabs[0].gameObject.SetActive(true);
			tabs[1].gameObject.SetActive(true);
			tabs[2].gameObject.SetActive(true);
			tabs[3].gameObject.SetActive(false);
			tabs[4].gameObject.SetActive(false);
		}	
	}

	/// <summary>
	/// Choosing the mode already shown hides and reshows the same menu, and its list is still
	/// refreshed.
	/// </summary>
	public void SetMenuMode(TrainingMode mode) {
		menues [(int)currentMode].gameObject.SetActive (false);
		menues [(int)mode].gameObject.SetActive (true);
		if (mode == TrainingMode.Training) {
			paramMenu.ResetItems ();
		}
		if (mode == TrainingMode.Skill) {
			skillMenu.InitItems ();
		}
		currentMode = mode;
	}		
}
