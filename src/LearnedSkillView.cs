/*
 * Rebuilds the learned-skill list inside the skill-set window. InitItems destroys every existing
 * child of the content object, then creates one SkillSetItem per learned skill as a LearnedItem,
 * whose tap asks the SkillSetWindow to equip that skill.
 */
using UnityEngine;

public class LearnedSkillView : MonoBehaviour {
    
    [SerializeField]
	private GameObject itemContentObject;
	private static string skillSetItemPath = "Prefabs/Training/SkillSetItem";
	
    private DataManager dataManager { get { return DataManager.GetInstance (); } }
    private ParamData paramData { get { return dataManager.paramData; } }
    private BattleData battleData { get { return dataManager.battleData; } }
    private GameData gameData { get { return dataManager.gameData; } }
    private StoryData storyData { get { return dataManager.storyData; } }

    public void InitItems () {
        var skills = paramData.GetLearnedSkills ();
        foreach (Transform child in itemContentObject.gameObject.transform) {
            Destroy (child.gameObject);
        }
        for (int i = 0; i < skills.Length; i++) {                   
            GameObject skillSetItemPrefab = Resources.Load<GameObject> (skillSetItemPath);
            GameObject skillSetItem = Instantiate (skillSetItemPrefab, itemContentObject.transform.position, Quaternion.identity);
            // Passing false keeps the prefab's local layout under the content object instead of
            // its world position.
            skillSetItem.transform.SetParent (itemContentObject.transform, false);
            SkillSetItem skillSetItemData = skillSetItem.GetComponent<SkillSetItem> ();
            // The LearnedItem tap path uses only the skill, not the number 5.
            skillSetItemData.Init (skills [i], SetSkillItemType.LearnedItem, 5);
            
        }
    }
}
