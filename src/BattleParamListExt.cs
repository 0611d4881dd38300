/// <summary>
/// Exposes a BattleParamList value's underlying integer as an extension method.
/// </summary>
internal static class BattleParamListExt {
	public static int ToInt( this BattleParamList param ) {
		return (int)param;
	}
}
