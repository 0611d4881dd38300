/*
 * Maps each StoryAnimation to its Animator state name by the enum's integer value, so the table
 * must follow the enum's declaration order; a value past the table's end throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

public static class StoryAnimationExt
{
    private static readonly string[] _animationStrs =
    {
        "",
        "Wait",
        "In",
        "Out",
        "DushIn",
        "DushOut",
        "Attack1",
        "Down",
        "DownRunning",
        "Damage",
        "Default",
        "SuzuneFinal"
    };

    public static string GetStr(this StoryAnimation animation)
    {
        return _animationStrs[(int)animation];
    }
}
