/*
 * Shows a number of up to three digits beside the player or the enemy for 0.6 seconds, then hides
 * it. Each digit is a Number child, and the coroutine decides how many to activate. It shifts the
 * group left for shorter numbers, restarts the Show animation, and hides every digit when the wait
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Numbers : MonoBehaviour {

    [SerializeField] private Number digit1;
    [SerializeField] private Number digit10;
    [SerializeField] private Number digit100;

    private TargetCharacters target;

    public void ShowNumbers(int num, TargetCharacters target)
    {
        // An earlier number still showing must not hide this one when its wait ends.
        StopAllCoroutines();
        StartCoroutine(RunShowNumbers(num, target));


    }

    private IEnumerator RunShowNumbers(int num,TargetCharacters target)
    {
        float posX = 0;

        // Player numbers sit at x -170 and enemy numbers at x 170, before the shift for digit
        // count.
        posX = (target == TargetCharacters.Player) ? -170 : 170;

        // For 235 the digits are 2, 3 and 5; from 1000 up, num / 100 exceeds 9 and SetNum leaves
        // that digit's sprite unchanged.
        if (num >= 100)
        {
            digit1.gameObject.SetActive(true);
            digit1.SetNum(num % 100 % 10);
            digit10.gameObject.SetActive(true);
            digit10.SetNum(num % 100/ 10);
            digit100.gameObject.SetActive(true);
            digit100.SetNum(num / 100);
        }
        else if(num >= 10)
        {
            digit1.gameObject.SetActive(true);
            digit1.SetNum(num % 100 % 10);
            digit10.gameObject.SetActive(true);
            digit10.SetNum(num % 100 / 10);
            digit100.gameObject.SetActive(false);

            if (target == TargetCharacters.Player)
            {
                // Both targets shift left by 20 for two digits, so an enemy 42 lands at x 150.
                posX -= 20;
            }
            else
            {
                posX -= 20;
            }

        }
        else
        {
            digit1.gameObject.SetActive(true);
            digit1.SetNum(num % 100 % 10);
            digit10.gameObject.SetActive(false);
            digit100.gameObject.SetActive(false);
            if (target == TargetCharacters.Player)
            {
                // A single digit shifts left by 40, so a player 7 lands at x -210.
                posX -= 40;
            }
            else
            {
                posX -= 40;
            }
        }
        var rect = gameObject.GetComponent<RectTransform>();

        // Only x changes; y keeps the current anchored position.
        var pos = new Vector2(posX, rect.anchoredPosition.y);
        gameObject.GetComponent<RectTransform>().anchoredPosition = pos;

        gameObject.GetComponent<Animator>().Play("Show", -1, 0f);
        yield return new WaitForSeconds(0.6f);
        digit1.gameObject.SetActive(false);
        digit10.gameObject.SetActive(false);
        digit100.gameObject.SetActive(false);
    }
}
