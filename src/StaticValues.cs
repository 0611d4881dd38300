/// <summary>
/// Holds the main and sub parameter counts in static fields.
/// </summary>
public class StaticValues {
	public static int mainParamNum = MainParamExt.Count;
	public static int subParamNum = SubParamsExt.Count;
}
