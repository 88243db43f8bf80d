/*
 * Pairs a STATS_TYPE with a double value, both set at construction.
 */
using UnityEngine;

public class StatsData
{
    public StatsData(STATS_TYPE type, double value)
    {
        Type = type;
        Value = value;
    }

    public STATS_TYPE Type { get; set; }
    public double Value { get; set; }

}
