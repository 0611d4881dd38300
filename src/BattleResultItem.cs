/*
 * Fills one row of the battle result window from a BattleResult with a win or loss background, the
 * enemy's portrait and the experience gained.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BattleResultItem : MonoBehaviour
{

    [SerializeField] private GameObject[] backs;
    [SerializeField] private Image characterImage;
    [SerializeField] private Text expNumText;

    public IEnumerator SetResult(BattleResult result)
    {
        // backs needs at least two entries: index 0 is the win background and index 1 the loss
        // background.
        if(result.result == WinLose.Win)
        {
            backs[0].gameObject.SetActive(true);
            backs[1].gameObject.SetActive(false);
        }
        else
        {
            backs[0].gameObject.SetActive(false);
            backs[1].gameObject.SetActive(true);
        }


        // A win shows the defeated character's down sprite; a loss shows its normal sprite.
        characterImage.sprite = (result.result == WinLose.Win) ? CharacterSprites.instance.GetDownSprite(result.character) : CharacterSprites.instance.GetNormalSprite(result.character);

        expNumText.text = result.exp.ToString();

        SoundManager.instance.PlaySE(SeBattleList.Select);

        yield break;
    }

        
}
