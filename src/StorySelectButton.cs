/*
 * Holds a text label for a story-select button and sets the shown string through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorySelectButton : MonoBehaviour {

    [SerializeField]
    private Text text;

    public void OnTap()
    {

        TitleObject titleObject = FindObjectOfType(typeof(TitleObject)) as TitleObject;
    }

    public void SetText(string value)
    {
        text.text = value;
    }

}
