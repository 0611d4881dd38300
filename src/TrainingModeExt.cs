/// <summary>
/// Returns a fresh two-line tip array for a TrainingMode, taken from a five-row table indexed by
/// the mode's integer value.
/// </summary>
internal static class TrainingModeExt
{
	// 拡張メソッドとしてトレーニングモードの説明文取得を実装
	public static string[] GetTips(this TrainingMode mode)
	{
		var tips = new[,]
		{
			{ "能力値のトレーニングです！", "休憩でHPの回復もできます！" },
			{ "スキルのトレーニングです！", "必殺技を習得しましょう！" },
			{ "今までの成果を保存します！", "タップでデータ変更できます！" },
			{ "実戦形式の特訓です！", "EXPをゲットです！" },
			{ "満を持しての挑戦です！", "準備して挑みましょう！" }
		};
		return new[] { tips[(int)mode, 0], tips[(int)mode, 1] };
	}
}
