/*
 * Shows large dialogue either as two lines padded to nine characters or as one extra-large line
 * padded to five, revealing one character at a time with alternating sounds. ShowSerif picks the
 * layout, optionally shows the speaker portrait with a 0.5 s pause, then runs ShowSerifLL or
 * ShowSerifExL. CreateSerifStr pads each line to its fixed width, and GetLineStr draws it so that
 * unrevealed slots are full-width spaces. The delay per character is a static field, so SetWait on
 * any instance changes it for all of them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class SerifLL : MonoBehaviour {

    [SerializeField]
    private Text[] lines;

    [SerializeField]
    private Text lineExL;

    [SerializeField]   
    private Image charaImage;

    private CharacterSprites characterSprites;

	// Use this for initialization
	void Start () {

        characterSprites = FindObjectOfType(typeof(CharacterSprites)) as CharacterSprites;
	}

    public IEnumerator ShowSerif(string str, AllCharacterList character, bool exLFlag, bool waitFlag, bool center)
    {
        // Looked up again here, so the portrait works even if this runs before Start.
        characterSprites = FindObjectOfType(typeof(CharacterSprites)) as CharacterSprites;
        while (true)
        {
            if (!exLFlag)
            {
                lines[0].gameObject.SetActive(true);
                lines[1].gameObject.SetActive(true);
                lineExL.gameObject.SetActive(false);
                lines[0].text = string.Empty;
                lines[1].text = string.Empty;
            }
            else
            {
                lineExL.gameObject.SetActive(true);

                lines[0].gameObject.SetActive(false);
                lines[1].gameObject.SetActive(false);
                lineExL.text = string.Empty;
            }

            // With center set, the portrait is left as it is and the 0.5 s pause is skipped.
            if (!center)
            {
                if (character != AllCharacterList.NONE)
                {
                    charaImage.gameObject.SetActive(true);
                    charaImage.sprite = characterSprites.GetNormalSprite(character);
                    charaImage.gameObject.GetComponent<Animator>().Play("Start", 0, 0f);
                    SoundManager.instance.PlaySE(SeBattleList.DamageAttack);
                }
                else
                {
                    charaImage.gameObject.SetActive(false);
                }

                yield return new WaitForSeconds(0.5f);
            }

            if (!exLFlag)
            {
                // Each helper coroutine is awaited, so the closing sound below plays only after
                // the whole text is shown.
                yield return StartCoroutine(ShowSerifLL(str));
            }
            else
            {
                yield return StartCoroutine(ShowSerifExL(str));
            }

            if (waitFlag)
            {
                SoundManager.instance.PlaySE(SeBattleList.DamageAttackFin);
            }

            yield break;
        }
    }

    private IEnumerator ShowSerifLL(string str)
    {
        // Only the first two pieces are shown; a string without a line break leaves the second
        // line empty.
        string[] lineStrs = str.Split(new char[] { '\n' });
        while (true)
        {
            for (int i = 0; i < lineStrs.Length; i++)
            {
                if (i == 0)
                {
                    yield return StartCoroutine(ShowSerifLLFirstLine(lineStrs[i]));
                }
                else if (i == 1)
                {
                    yield return StartCoroutine(ShowSerifLLSecondLine(lineStrs[i]));
                }
            }

            yield break;
        }
    }

    private IEnumerator ShowSerifLLFirstLine(string str)
    {
        str = CreateSerifStr(str, 9);
        while (true)
        {
            for (int i = 0; i < str.Length; i++)
            {
                lines[0].text = GetLineStr(str, i);
                yield return StartCoroutine(AfterWriteStr(str[i],i));
            }
            yield break;
        }
    }

    private IEnumerator ShowSerifLLSecondLine(string str)
    {
        // The second line is padded at the front so it ends flush right; for example "abc" becomes
        // six full-width spaces followed by "abc".
        str = CreateSerifStr(str, 9, true);
        while (true)
        {
            for (int i = 0; i < str.Length; i++)
            {
                lines[1].text = GetLineStr(str, i);
                yield return StartCoroutine(AfterWriteStr(str[i],i));
            }
            yield break;
        }
    }

    private IEnumerator ShowSerifExL(string str)
    {

        // The extra-large layout holds five characters, so shorter text is padded at the end to
        // length 5.
        str = CreateSerifStr(str, 5);
        for (int i = 0; i < str.Length; i++)
        {
            lineExL.text = GetLineStr(str, i);
            yield return StartCoroutine(AfterWriteStr(str[i],i));
        }
        yield break;
    }

    private IEnumerator AfterWriteStr(char writtenChar, int index)
    {
        // 空白文字なら終了
        if (writtenChar == '　')
        {
            yield break;
        }

        // Sounds alternate by position, Attack1 on even indexes and Attack2 on odd ones. Padding
        // still counts toward the index but, as full-width spaces, returns above without sound or
        // delay, so it appears at once.
        if(index % 2 == 0)
        {
            SoundManager.instance.PlaySE(SeBattleList.Attack1);
        }
        else
        {
            SoundManager.instance.PlaySE(SeBattleList.Attack2);
        }
        yield return new WaitForSeconds(waitPerChar);
    }

    private string GetLineStr(string str, int index)
    {
        string returnStr = string.Empty;
        for (int i = 0; i < str.Length; i++)
        {
            if (i <= index)
            {
                returnStr += str[i];
            }
            else
            {
                returnStr += "　";
            }
        }
        return returnStr;
    }

    private string CreateSerifStr(string str, int maxLength,bool beforeAppendBlank = false)
    {
        // Text at or over the width is returned unpadded and untrimmed, so long lines are shown in
        // full.
        if (str.Length >= maxLength)
        {
            return str;
        }

        string returnStr = string.Empty;
        int blankNum = maxLength - str.Length;
        int index = 0;
        if (beforeAppendBlank)
        {
            for (int i = 0; i < maxLength; i++)
            {
                if (i < blankNum)
                {
                    returnStr += "　";
                }
                else if (index < str.Length)
                {
                    returnStr += str[index];
                    index++;
                }
            }
        }
        else
        {
            // Pads at the end: ("ab", 5) gives "ab" followed by three full-width spaces.
            for (int i = 0; i < maxLength; i++)
            {
                if (i < str.Length)
                {
                    returnStr += str[index];
                    index++;
                }
                else
                {
                    returnStr += "　";
                }
            }
        }
        return returnStr;
    }

    public void SetWait(float setWait)
    {
        waitPerChar = setWait;
    }

    /// <summary>
    /// Static, so shared by every SerifLL and set through any instance's SetWait.
    /// </summary>
    private static float waitPerChar = 0.25f;
}
