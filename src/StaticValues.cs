public class StaticValues {
	/// <summary>
	/// Counts of main and sub parameters per character.
	/// </summary>
	public static int mainParamNum = 5;
	public static int subParamNum = 9;
}
