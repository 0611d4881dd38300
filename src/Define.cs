/*
 * Turns BGM and SE enum values into file paths by joining a folder prefix with a name picked from
 * a fixed array at the value's integer index. Each array's order must match its enum's declaration
 * order, and the int overloads together with Length let callers loop over every SE path by number.
 */
using UnityEngine;

/// <summary>
/// BGM用の拡張クラス
/// </summary>
public static class BgmListExt
{
    /// <summary>
    /// WaveSoundクラスが指定しているのと同じパスとファイル名を返す2
    /// </summary>
    /// <param name="bgmList">該当のBGM列挙子</param>
    /// <returns>BGMのパスを返す</returns>
    public static string GetFileName(this BgmList bgmList)
    {
        string maindirectory = "BGM/";
        string[] subdirectory = { "battle", "heroinBattle", "lastBossBattle", "special","training" };
        // Example: an enum value of 2 selects "lastBossBattle", giving "BGM/lastBossBattle"; a
        // value outside 0 to 4 throws IndexOutOfRangeException.
        return maindirectory + subdirectory[(int)bgmList];
    }
}

/// <summary>
/// SEの戦闘用拡張クラス
/// </summary>
public static class SeBattleListExt {
    /// <summary>
    /// WaveSoundクラスが指定しているのと同じパスとファイル名を返す2
    /// </summary>
    /// <param name="seList">該当のSE列挙子</param>
    /// <returns>SEのパスを返す</returns>
    public static string GetFileName(this SeBattleList seList)
    {
        string maindirectory = "SE/";
        string[] subdirectory = { "agree", "attack1", "attack2", "critAttack", "critAttackFin", "damageAttack", "damageAttackFin", "down", "guard", "hpRecover", "paramDown", "rushAttack", "select", "skill", "spRecover" };
        // Example: a value of 3 gives "SE/critAttack".
        return maindirectory + subdirectory[(int)seList];
    } 
    /// <summary>
    /// WaveSoundクラスが指定しているのと同じパスとファイル名を返す
    /// </summary>
    /// <param name="num">列挙子の数</param>
    /// <returns>SEのパスを返す</returns>
    public static string GetFileName(int num)
    {
        string maindirectory = "SE/";
        string[] subdirectory = { "agree", "attack1", "attack2", "critAttack", "critAttackFin", "damageAttack", "damageAttackFin", "down", "guard", "hpRecover", "paramDown", "rushAttack", "select", "skill", "spRecover" };
        // This table repeats the one above, so a number and its enum value return the same path
        // only while the two lists stay identical.
        return maindirectory + subdirectory[num];
    }
    /// <summary>
    /// 列挙子の数を返す
    /// </summary>
    /// <returns>列挙子の数</returns>
    public static int Length()
    {
        // Matches the fifteen names in each SE battle table, so looping from 0 through Length() -
        // 1 reaches every path.
        return 15;
    }
}

/// <summary>
/// SEの拡張クラス
/// </summary>
public static class SeListExt
{
    /// <summary>
    /// WaveSoundクラスが指定しているのと同じパスとファイル名を返す2
    /// </summary>
    /// <param name="seList">該当のSE列挙子</param>
    /// <returns>SEのパスを返す</returns>
    public static string GetFileName(this SeList seList)
    {
        string maindirectory = "SE/";
        string[] subdirectory = { "eyeCatch"};
        return maindirectory + subdirectory[(int)seList];
    }
    /// <summary>
    /// WaveSoundクラスが指定しているのと同じパスとファイル名を返す
    /// </summary>
    /// <param name="num">列挙子の数</param>
    /// <returns>SEのパスを返す</returns>
    public static string GetFileName(int num)
    {
        string maindirectory = "SE/";
        string[] subdirectory = { "eyeCatch" };
        return maindirectory + subdirectory[num];
    }
    /// <summary>
    /// 列挙子の数を返す
    /// </summary>
    /// <returns>列挙子の数</returns>
    public static int Length()
    {
        // Matches the single entry "eyeCatch", so 0 is the only valid index.
        return 1;
    }
}
