/// <summary>
/// Number of main parameters; CharacterParams sizes and loops over mainParams by this value.
/// </summary>
public static class MainParamExt
{
    public static int Count = 5;
}
