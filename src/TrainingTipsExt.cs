/// <summary>
/// Maps a TrainingTips value to hint lines. None gives six lines, values below 3 give four lines
/// from the first table, and values 3 to 6 give two lines from the second table, indexed by the
/// same value (e.g. 4 gives row 4). Any higher value returns null.
/// </summary>
internal static class TrainingTipsExt
{
  public static string[] GetTips(this TrainingTips tips)
  {
		if ( tips == TrainingTips.None ) {
			string[] list = { 
				"月曜日です！",
				"スケジュールを決めましょう！",
				"画面下のメニューから",
				"実行内容を選んでください！",
				"スケジュールのアイコンを",
				"タップでキャンセルできます！"
			};
			return list;
		} else if ( 3 > (int)tips ) {
			string [,] tipsArray = { 
				{"月曜日です！", "スケジュールを決めましょう！", "画面下のメニューから", "実行内容を選んでください！"}, 
				{"土曜日です！　トレーニングや", "特訓、挑戦ができます！", "画面下のメニューから", "実行内容を選んでください！"},
				{"日曜日です！　トレーニングや", "特訓、挑戦ができます！", "画面下のメニューから", "実行内容を選んでください！"}
			};
			string[] list = {tipsArray [(int)tips, 0], tipsArray [(int)tips, 1], tipsArray [(int)tips, 2], tipsArray [(int)tips, 3]};
			return list;
		} else if ( 6 >= (int)tips) {
			string [,] tipsArray = { 
				{"月曜日です！", "スケジュールを決めましょう！"}, 
				{"土曜日です！　トレーニングや", "特訓、挑戦ができます！"}, 
				{"日曜日です！　トレーニングや", "特訓、挑戦ができます！"},
				{"スケジュールが空いてますよ！", "設定して実行してくださいね！"},
				{"HPが0になりますよ！？", "無理は禁物ですからね！"},
				{"EXPが足りません！", "特訓か挑戦で貯めてください！"},
				{"装備するスキルを選んでください！", "4つまで選べますよ！"}
			};
			string[] list = {tipsArray [(int)tips, 0], tipsArray [(int)tips, 1]};
			return list;
		} else {
			return null;
		}
  }
}
