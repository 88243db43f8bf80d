using UnityEngine;

public enum ACHI_TYPE
{
    WaveNone = 0,
    Wave1 = 1,
    Wave2 = 2,
    Stage = 3,
    Sp = 4,
    Effect = 5,
    Gem = 6,
    Casino_Max = 7,
    Equip = 8,
}

public class MyAchivement
{
    public ACHI_TYPE Id { get; set; }
    public double CurrentValue { get; set; }
    public int NumComplete { get; set; }
    public bool IsCanGetNew { get; set; }
    public Word WordName;
    public AchivementData[] m_Data;

    public MyAchivement(string[] item)
    {
        // Only the first column is read. The id also picks the achievement's name text.
        Id = (ACHI_TYPE)int.Parse(item[0]);

        WordName = WordManager.GetWord(18, (int)Id, 0);
    }

}
