using System.Collections.Generic;
using System.Text;

public class CSVReader
{
    /// <summary>
    /// Splits CSV text into grid[column, row]. Commas inside double quotes stay in the field and
    /// "" inside quotes is one quote. The grid has one spare empty row at the end, so a loop up to
    /// GetUpperBound(1) reads every line.
    /// </summary>
    public static string[,] SplitCsvGrid(string text)
    {
        string[] lines = text.Split('\n');
        List<string[]> rows = new List<string[]>();
        int width = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            rows.Add(row);
            if (row.Length > width)
            {
                width = row.Length;
            }
        }

        string[,] grid = new string[width, lines.Length + 1];
        for (int y = 0; y < rows.Count; y++)
        {
            for (int x = 0; x < rows[y].Length; x++)
            {
                grid[x, y] = rows[y][x];
            }
        }
        return grid;
    }

    static string[] SplitCsvLine(string line)
    {
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool inQuotes = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (inQuotes)
            {
                if (c == '"')
                {
                    if (i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Length = 0;
            }
            else
            {
                field.Append(c);
            }
        }
        fields.Add(field.ToString());
        return fields.ToArray();
    }
}
