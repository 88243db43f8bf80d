/*
 * Holds one resource row from the CSV plus its running totals, with the name taken from word
 * category 1 by Id. Current, final and total all start at the base value, while ValueMax starts at
 * 0 until ResourceManager raises or loads it.
 */
using System.Globalization;
public class ResourceData
{
    public ResourceData(string[] item)
    {
        Id = int.Parse(item[0]);
        ClassMainId = int.Parse(item[1]);
        ClassSubId = int.Parse(item[2]);
        ValueBase = double.Parse(item[3], CultureInfo.InvariantCulture);
        ValueCurrent = ValueBase;
        ValueFinal = ValueBase;
        ValueTotal = ValueBase;

        WordName = WordManager.GetWord(1, Id, 0);
    }

    public int Id { get; set; }
    public int ClassMainId { get; set; }
    public int ClassSubId { get; set; }
    public double ValueBase { get; set; }
    public double ValueCurrent { get; set; }
    public double ValueFinal { get; set; }
    public double ValueMax { get; set; }
    public double ValueTotal { get; set; }
    public Word WordName { get; set; }
}
