/*
 * Shows one digit by taking its Image sprite from sprites at the digit's index; values of 10 or
 * more leave the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Number : MonoBehaviour {

    [SerializeField] private Sprite[] sprites;

    public void SetNum( int num)
    {
        if(num >= 10)
        {
            return;
        }

        var image = gameObject.GetComponent<Image>();
        image.sprite = sprites[num];
    }
}
