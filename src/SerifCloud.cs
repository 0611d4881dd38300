/*
 * Places a speech bubble and types one line of dialogue into either the normal or the large text
 * field as a coroutine, one character per waitPerChar seconds. SetWait sets that delay, which is 0
 * until called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SerifCloud : MonoBehaviour {

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text serifText;

    [SerializeField]
    private Text serifLargeText;

    [SerializeField]
    private Image parts; // 吹き出しのカギカッコがある部分の画像

    private float waitPerChar;

	// Use this for initialization
	void Start () {
	    
	}

    public IEnumerator ShowSerif(Vector2 pos,string nameStr, string serifStr, bool LargeFlag)
    {
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        // Only y of the bubble and only x of the bracket part come from pos, so the bubble moves
        // vertically while its pointer slides sideways.
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos.y);

        RectTransform partsRect = parts.gameObject.GetComponent<RectTransform>();
        partsRect.anchoredPosition = new Vector2(pos.x, partsRect.anchoredPosition.y);

        nameText.text = nameStr;
        serifText.text = string.Empty;
        // Both fields are cleared whichever one is used, so text from an earlier line in the other
        // size does not remain.
        serifLargeText.text = string.Empty;

        // The loop body runs once: yield break ends the coroutine after the last character.
        while (true)
        {
            for (int i = 0; i < serifStr.Length; i++)
            {
                if (LargeFlag)
                {
                    serifLargeText.text += serifStr[i];
                }
                else
                {
                    serifText.text += serifStr[i];
                }

                yield return new WaitForSeconds(waitPerChar);
            }
            yield break;
        }
    }

    public void SetWait(float setWait)
    {
        waitPerChar = setWait;
    }
}
