/*
 * Turns a StoryFlag into its name by indexing this table with the flag's integer value, so the
 * entries must follow the enum's order.
 */
using UnityEngine;

public static class StoryFlagExt
{
    private static readonly string[] _storyFlagStrs =
    {
        "Opening",
        "Rest",
        "Training",
        "Special",
        "SpecialClear",
        "Challenge",
        "Monday",
        "AfterSpecial",
        "None",
    };

    public static string Text(this StoryFlag flag)
    {
        return _storyFlagStrs[(int)flag];
    }
}
