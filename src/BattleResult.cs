/// <summary>
/// Plain result holder; character stays null and exp zero until assigned.
/// </summary>
public class BattleResult {
    // 勝敗
    public WinLose result;
    // 所有キャラクター
    public AllCharacterList character;
    // 付与経験値
    public int exp;
}
