/*
 * Controls one battle action button. It shows a skill's icon, title and SP cost, dims itself when
 * it can't be chosen, and plays its Animator states. A click is passed to the ActionUIManager only
 * while `selectableFlag` is set; the manager then calls `Ready`, `Default`, `Selected` or `Agree`
 * on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionButton : MonoBehaviour {
	[SerializeField] private Image icon;
	[SerializeField] private Text title;
	[SerializeField] private Text sp;

	/// <summary>
	/// The action and level that `OnClick` reports. `SetSkill` sets them for skill buttons; the
	/// manager sets them directly for the fixed buttons.
	/// </summary>
	public ActionList action { get; set; }
	public int level{ get; set; }

	public bool selectableFlag;

	private ActionUIManager actionUIManager;
	/// <summary>
	/// The manager is found once here, so `OnClick` depends on an ActionUIManager existing in the
	/// scene when the button starts.
	/// </summary>
	void Start () {
		actionUIManager = FindObjectOfType(typeof(ActionUIManager)) as ActionUIManager; 
		selectableFlag = true;
	}
	/// <summary>
	/// Only the alpha of the button's own Image changes: 0.5 when unselectable and 1 when
	/// selectable, keeping the RGB values.
	/// </summary>
	public void SetSelectable(bool selectable) {
		Color color = gameObject.GetComponent<Image>().color;
		if (selectable == false) {
			color = new Color(color.r, color.g, color.b, 0.5f);
		} else {
			color = new Color(color.r, color.g, color.b, 1f);
		}
		gameObject.GetComponent<Image>().color = color;
		selectableFlag = selectable;
	}
	public void OnClick() {
		if (selectableFlag) {
			actionUIManager.SelectAction(action, level);
		}
	}
	public void StopAnimation() {
		GetComponent<Animator>().speed = 0f;
	}
	public void SetIcon(Sprite sprite) {
		icon.sprite = sprite;
	}
	public void SetSp(string spStr) {
		sp.text = spStr;
	}
	public void SetTitle(string titleStr)  {
		title.text = titleStr;
	}
	/// <summary>
	/// An invalid skill clears the action to `None` and hides the button; the manager later treats
	/// `None` as "keep hidden".
	/// </summary>
	public void SetSkill(Skill skill) {
		if (!Common.IsValidSkill(skill)) {
			action = ActionList.None;
			gameObject.SetActive(false);
			return;
		}
		SetIcon(Common.GetSkillIcon(skill));
		SetTitle(skill.action.GetTitle());
		SetSp(skill.GetSp().ToString());
		this.action = skill.action;
		this.level = skill.level;
	}
	public void Ready() {
		GetComponent<Animator>().Play("Ready", 0, 0f);
	}
	public void Default() {
		GetComponent<Animator>().Play("Default", 0, 0f);
	}
	public void Selected() {
		GetComponent<Animator>().SetTrigger("Selected");
		SoundManager.instance.PlaySE(SeBattleList.Select);
	}
	public void Agree() {
		GetComponent<Animator>().SetTrigger("Agree");
		SoundManager.instance.PlaySE(SeBattleList.Agree);
	}
}
