/*
 * Two shapes of one story step: StoryFlagDataStr matches a JSON entry with the flag as text, and
 * StoryFlagData holds the title with the parsed StoryFlag.
 */
using System;
using UnityEngine;

[Serializable]
public class StoryFlagDataStr
{
	public string title;
	public string storyFlag;
	public string note;
}

public class StoryFlagDataStrItems {
	public StoryFlagDataStr[] items;
}

/// <summary>
/// 文字列で定義フラグ取得情報をもらう
/// </summary>
public class StoryFlagData {

	public string title;
	public StoryFlag storyFlag;

	public StoryFlagData()
	{
		title = string.Empty;
		storyFlag = StoryFlag.None;
	}
}
