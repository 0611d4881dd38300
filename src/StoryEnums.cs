global using StoryEnums;

namespace StoryEnums
{
    /// <summary>
    /// Orders of StoryReader's name tables.
    /// </summary>
    public enum StoryType
    {
        Comment, Init, Serif, SerifL, SerifLL, SerifExL, Action, ChainAction, BGM, Challenge, Special,
        ShutterOpen, ShutterClose, BackGround, NextBattle, Ending, TrueEnding, FadeIn, FadeOut,
        FlushIn, FlushOut, Destroy, Wait, Effect,
    }

    public enum StoryPosition
    {
        LUp, LMidUp, LMid, LMidDown, LDown, RUp, RMidUp, RMid, RMidDown, RDown, None,
        // The first slot outside the left side.
        OUTSIDE_LEFT = RUp,
    }

    public enum StoryAnimation
    {
        None, Wait, In, Out, DushIn, DushOut, Attack1, Down, DownRunning, Damage, Default, SuzuneFinal,
    }

    /// <summary>
    /// Order of StoryFlagExt's table; Opening is the first scene's flag.
    /// </summary>
    public enum StoryFlag
    {
        Opening, Rest, Training, Special, SpecialClear, Challenge, Monday, AfterSpecial, None,
        FIRSTTIME = Opening,
    }

    public enum StoryEffect
    {
        Hanabi, None,
    }

    public enum WinLose
    {
        Win, Lose, None,
    }
}

namespace StoryEnums
{
    /// <summary>
    /// One name per entry of Resources/Story/story_flag_data, by position (mN is entry N). 0 the
    /// opening; 1-8 the first week's fixed schedules; then a SpecialClear entry before each
    /// Challenge entry, one per opponent ROKURO..ICHIRO up to SCENE_4_8 (37), which goes on into
    /// SCENE_5_1; 39 is the gate into the latter half (second fights, HEROIN last at 62);
    /// heroine-guided entries end at L7_HEROIN; SCENE_9_9 is the ending.
    /// </summary>
    public enum StoryFlagDataIndex
    {
        m0, m1, m2, m3, m4, m5, m6, m7,
        m8, m9, m10, m11, m12, m13, m14, m15,
        m16, m17, m18, m19, L7_HEROIN, m21, m22, m23,
        m24, m25, m26, m27, m28, m29, m30, m31,
        m32, m33, m34, m35, m36, SCENE_4_8, m38, m39,
        m40, m41, m42, m43, m44, SaitouMenHospital, m46, m47,
        m48, m49, Toudai, Toudai2, Toudai3, m53, m54, m55,
        m56, m57, m58, m59, m60, m61, m62, SCENE_9_9,
        SCENE_5_1 = m38,
    }
}
