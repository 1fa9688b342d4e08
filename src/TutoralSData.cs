/// <summary>
/// Plain data holding an index and a step value.
/// </summary>
public class TutoralSData
{
    public int index;
    public int step;

    public TutoralSData()
    {
    }
}
