/// <summary>
/// Returns the two lines in row (int)tips of the table; values outside 0 to 4 throw
/// IndexOutOfRangeException.
/// </summary>
public static class TurnTipsExt
{
  public static string[] GetTips(this TurnTips tips)
  {
		string [,] tipsArray = { 
			{"ボタンをタップして", "行動を選んでください！"}, 
			{"優勢ですよ！", "この調子です！　ファイトです！"}, 
			{"まだまだいけます！", "チャンスを狙いましょう！"},
			{"あきらめないでください！", "我慢、我慢です……！"},
			{"あと一押しですよ！", "集中して行きましょう！"}
		};
		string[] list = {tipsArray [(int)tips, 0], tipsArray [(int)tips, 1]};
		return list;
  }
}
