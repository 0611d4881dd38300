/*
 * Window for choosing equipped skills. Start fills the slot tiles from the player's skill array
 * and builds the learned list. DeleteSkill and SetSkill keep each tile and the pcParams skill at
 * the same index in step.
 */
using UnityEngine;

public class SkillSetWindow : MonoBehaviour {
	[SerializeField]
	private SkillSetItem[] setItems;
	[SerializeField]
	private LearnedSkillView learnedSkillView;
	private TipsManager tipsManager;

	private DataManager dataManager { get { return DataManager.GetInstance (); } }
	private ParamData paramData { get { return dataManager.paramData; } }

	void Start () {
		tipsManager = FindObjectOfType (typeof(TipsManager)) as TipsManager;
		CharacterParams pcParam = paramData.pcParams;
		for (int i = 0; i < setItems.Length; i++) {
			// A null entry, or one whose action is None, leaves its tile empty so SetSkill can
			// fill it.
			if (pcParam.skills [i] != null) {
				if (pcParam.skills[i].action != ActionList.None) {
					setItems [i].Init (pcParam.skills [i], SetSkillItemType.SetItem, i);
				}
			}		
		}
		learnedSkillView.InitItems ();
	}

	public void Close() {
		SkillMenu skillMenu = FindObjectOfType (typeof(SkillMenu)) as SkillMenu;
		skillMenu.CloseSkillSetWindow ();	
	}

	public void DeleteSkill(int itemNum){
		setItems [itemNum].Delete ();
		CharacterParams pcParam = paramData.pcParams;
		pcParam.SetSkill (itemNum, null);
	}

	/// <summary>
	/// Fills the first tile whose initFlag is false, without checking whether the skill is already
	/// in another tile. With every tile full, nothing changes.
	/// </summary>
	public void SetSkill(Skill skill) {
		for (int i = 0; i < setItems.Length; i++) {
			if (!setItems [i].GetInitFlag()) {
				setItems [i].Init (skill , SetSkillItemType.SetItem, i);
				CharacterParams pcParam = paramData.pcParams;
				pcParam.SetSkill (i, skill);
				tipsManager.ShowSkillTipsOnce (skill);
				return;
			}
		}
	}
}
