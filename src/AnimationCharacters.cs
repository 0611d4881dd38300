/*
 * Holds one UI Image per AllCharacterList member, indexed by the enum's integer value, so other
 * code can fetch a character's image by enum.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationCharacters : MonoBehaviour
{
    #region prop
    [EnumLabel(typeof(AllCharacterList))]
    public Image[] characters = new Image[System.Enum.GetValues(typeof(AllCharacterList)).Length];
    private DataManager dataManager { get { return DataManager.GetInstance(); } }

    #endregion

    #region public method
    public Image GetCharacter(AllCharacterList character)
    {
        return characters[(int)character];
    }
    #endregion
}
