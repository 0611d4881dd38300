/*
 * Fills one story log entry: SetData sets the speaker name and line, and either shows the
 * speaker's normal portrait or hides the image when the character is NONE.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryLog : MonoBehaviour {

    [SerializeField]
    private Image image;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text serif;

    // テキスト設定。コンストラクタはないのでこれを使って設定を行う
    public void SetData(AllCharacterList character,string nameStr,string serifStr)
    {
        nameText.text = nameStr;
        serif.text = serifStr;
        if (character == AllCharacterList.NONE)
        {
            image.gameObject.SetActive(false);
        }
        else
        {
            // The image is never reactivated here, so an entry first set with NONE stays hidden if
            // later set with a character.
            CharacterSprites characterSprites = FindObjectOfType(typeof(CharacterSprites)) as CharacterSprites;
            image.sprite = characterSprites.GetNormalSprite(character);
        }
    }
}
