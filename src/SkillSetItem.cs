/*
 * One skill tile with two roles, set by Init. As a SetItem it is an equipped slot, and a tap asks
 * the SkillSetWindow to remove slot setItemNum. In any other role a tap asks the window to equip
 * the stored skill. initFlag records whether the tile shows a skill, and SkillSetWindow equips
 * into the first tile where it is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillSetItem : MonoBehaviour {
	[SerializeField]
	private Image icon;
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private Text spText;
	public int setItemNum;
	private Skill skill;
	private bool initFlag;
	private SetSkillItemType itemType;

	/// <summary>
	/// Hides the visuals and clears initFlag but keeps the skill reference until the next Init
	/// replaces it.
	/// </summary>
	public void Delete () {
		icon.gameObject.SetActive (false);
		titleText.gameObject.SetActive (false);
		levelText.gameObject.SetActive (false);
		spText.gameObject.SetActive (false);
		initFlag = false;
	}

	public bool GetInitFlag() {
		return initFlag;
	}

	public void Init(Skill setSkill , SetSkillItemType type, int itemNum) {
		icon.gameObject.SetActive (true);
		titleText.gameObject.SetActive (true);
		levelText.gameObject.SetActive (true);
		spText.gameObject.SetActive (true);
		
		skill = setSkill;
		itemType = type;
		setItemNum = itemNum;
		Sprite iconSprite = Resources.Load<Sprite> (skill.action.GetIconPath ());
		icon.sprite = iconSprite;
		titleText.text = skill.action.GetTitle ();
		levelText.text = "LV " + skill.level;
		spText.text = skill.GetSp () + "";
		initFlag = true;
	}

	public void OnTap() {
		if (itemType == SetSkillItemType.SetItem) {
			var skillSetWindow = FindObjectOfType (typeof(SkillSetWindow)) as SkillSetWindow;
			skillSetWindow.DeleteSkill (setItemNum);
		} else {
			var skillSetWindow = FindObjectOfType (typeof(SkillSetWindow)) as SkillSetWindow;
			skillSetWindow.SetSkill (skill);
		}
	}
}
