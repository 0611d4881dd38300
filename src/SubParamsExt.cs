/// <summary>
/// Number of sub-parameter slots; CharacterParams sizes subParams and both gain arrays by this
/// value.
/// </summary>
public static class SubParamsExt
{
    public static int Count = 9;
}
