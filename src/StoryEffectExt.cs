using UnityEngine;
 
internal static class StoryEffectExt {

	// エフェクトのパスを定義する
	private static string dirPath = "Prefabs/Effects/";

	/// <summary>
	/// The position is the StoryEffect value, so index 0 must stay "Hanabi".
	/// </summary>
	private static string[] strArr = {
		"Hanabi"
	};

	public static string GetPath(this StoryEffect effect)
	{
		return dirPath + effect.ToString();
	}

	/// <summary>
	/// Does not replace Enum.ToString: GetPath gets the enum's own name, which C# picks over this
	/// extension. An out-of-range value gives an empty name here.
	/// </summary>
	public static string ToString(this StoryEffect effect)
	{
		for (int i = 0; i < strArr.Length; i++) {
			if ((int)effect == i) {
				return strArr [i];
			}
		}

		return string.Empty;
	}
}
