/// <summary>
/// Maps each AllCharacterList value by its numeric position to a display name from a fixed 13-entry
/// array; several values share the same name.
/// </summary>
public static class AllCharacterListExt {
    public static string GetName(this AllCharacterList character) {
        string[] names = {
            "公太朗",
            "六郎",
            "四郎",
            "二郎",
            "徹心斎",
            "五朗",
            "三郎",
            "一郎",
            "六郎",
            "四郎",
            "二郎",
            "徹心斎",
            "さゆり"
        };
        return names[(int)character];
    }
}
