/// <summary>
/// One main parameter: its value num and accumulated tp. The next level costs (num + 1) * 10 tp,
/// e.g. 30 at num 2.
/// </summary>
public class Param
{
    public int num { get; set; }
    public int tp { get; set; }
    
    public Param( int setNum )
    {
        num = setNum;
        tp = 0;
    }

    public Param( int setNum, int setTp )
    {
        num = setNum;
        tp = setTp;
    }

    public int GetRequireTp()
    {
        return ( num + 1 ) * 10;
    }
}
