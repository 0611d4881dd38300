/*
 * Builds the story flag list from a JSON text asset in Resources, wrapped in an object with an
 * items array, and converts each entry's flag text to StoryFlag; notes are dropped.
 */
using UnityEngine;

public class StoryFlagDataReader : MonoBehaviour {

	/// <summary>
	/// 読み込むファイルの場所
	/// </summary>
	public static string path = "Story/story_flag_data";

	/// <summary>
	/// ストーリーフラグファイルを読み込む
	/// </summary>
	/// <returns>The data.</returns>
	public static StoryFlagData[] ReadData()
	{
		TextAsset jsonAsset = Resources.Load (path) as TextAsset;

		// JsonUtilityはJsonの配列を読み込めないためクラスに当てはめる必要あり
		StoryFlagDataStrItems items = JsonUtility.FromJson<StoryFlagDataStrItems>(jsonAsset.text);
		StoryFlagData[] arr = new StoryFlagData[items.items.Length];

		for (int i = 0; i < items.items.Length; i++) {
			StoryFlagData data = new StoryFlagData();
			data.title = items.items [i].title;
			data.storyFlag = StrToStoryFlag(items.items [i].storyFlag);
			arr[i] = data;
		}
		return arr;
	}

	/// <summary>
	/// stringでの情報をStoryFlag型に変更する
	/// </summary>
	/// <returns>The to story flag.</returns>
	/// <param name="str">String.</param>
	private static StoryFlag StrToStoryFlag(string str)
	{
		// The position in this list is the enum value returned, so the list must follow
		// StoryFlag's declaration order. Matching is exact and case-sensitive, and unknown text
		// gives None. "Training" is at position 2 and returns (StoryFlag)2.
		string[] strArr = {
			"Opening",
			"Rest",
			"Training",
			"Special",
			"SpecialClear",
			"Challenge",
			"Monday",
			"AfterSpecial",
			"None"
		};

		for (int i = 0; i < strArr.Length; i++)
		{
			if (str.Equals(strArr[i]))
			{
				return (StoryFlag)i;
			}
		}
		return StoryFlag.None;
	}

}
