/*
 * Parses a five-column treasure box row into its id, the rank 3 and rank 2 counts, a random count
 * and a base cost.
 */
using UnityEngine;
using System.Globalization;

public class TreasureBoxData
{
    public TreasureBoxData(string[] item)
    {
        Id = int.Parse(item[0]);
        Rank3Num = int.Parse(item[1]);
        Rank2Num = int.Parse(item[2]);
        RandomNum = int.Parse(item[3]);
        CostBase = float.Parse(item[4], CultureInfo.InvariantCulture);

    }

    public int Id { get; set; }
    public int Rank3Num { get; set; }
    public int Rank2Num { get; set; }
    public int RandomNum { get; set; }
    public float CostBase { get; set; }
}
