/// <summary>
/// One tier of an achievement: the value to reach.
/// </summary>
public class AchivementData
{
    public AchivementData(double condition)
    {
        Condition = condition;
    }

    public double Condition { get; set; }
}
