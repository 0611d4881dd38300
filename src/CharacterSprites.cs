/*
 * Serves normal and down sprites for each AllCharacterList value through a static instance,
 * indexing both arrays by the enum's integer value.
 */
using UnityEngine;

public class CharacterSprites : MonoBehaviour {
    #region prop
    public static CharacterSprites instance;

    [EnumLabel(typeof(AllCharacterList))]
    public Sprite[] normalSprites = new Sprite[System.Enum.GetValues(typeof(AllCharacterList)).Length];
    [EnumLabel(typeof(AllCharacterList))]
    public Sprite[] downSprites = new Sprite[21];
    #endregion
    #region private method
    private void Awake()
    {
        // Only the first object to wake registers itself; any later one leaves the existing
        // instance in place and is not reachable through it.
        if (null == instance) instance = this;
    }
    #endregion
    #region public method
    public  Sprite GetNormalSprite(AllCharacterList character)
    {
        return normalSprites[(int)character];
    }
    public  Sprite GetDownSprite(AllCharacterList character)
    {
        return downSprites[(int)character];
    }
    #endregion
}
