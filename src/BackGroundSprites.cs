/*
 * Maps each BackGrounds value to a sprite assigned in the Inspector, with the array sized from the
 * enum so every value has a slot.
 */
using UnityEngine;

public class BackGroundSprites : MonoBehaviour {
    #region prop
    public enum BackGrounds{ School, Doujyou, Living, House, ChinaDiningOut, ChinaDiningIn, Park, WareHouse, SirosRoom, NormalRoom, BrokenHouse, HeriView, Apart, Apart_Night, KozuesHouse,
                             Cafe, Pachinko, Party, Hospital, Gym, GymVip, Labo, DoujyouBlack, Mountain, Arena, None };
    [EnumLabel(typeof(BackGrounds))]
    //背景画像の格納
    public Sprite[] backgroudSprites = new Sprite[System.Enum.GetValues(typeof(BackGrounds)).Length];
    #endregion

    #region public mthod
    // 外部から操作用
    public Sprite GetBackgroundSprite(BackGrounds background)
    {
        // None yields null, so callers get no sprite rather than whatever sits in the last slot.
        if (background == BackGrounds.None)
            return null;
        return backgroudSprites[(int)background];
    }
    #endregion
}
