/// <summary>
/// Timed sub-parameter modifier: gainNum is added on read until GainTurnCount counts keepCount down
/// to zero and clears it.
/// </summary>
public class ParamGain
{
    public int gainNum;
    public int keepCount;

    public ParamGain( int num, int count )
    {
        gainNum = num;
        keepCount = count;
    }

    public void SetValue( int num, int count )
    {
        gainNum = num;
        keepCount = count;
    }
}
