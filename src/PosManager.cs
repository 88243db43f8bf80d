/*
 * Reads mst_Pos once when the single instance wakes, skipping the header line, into a table from
 * id to screen point. GetPosVector2 then looks points up by that id.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

/// <summary>
/// Fixed screen positions from mst_Pos (Id, X, Y).
/// </summary>
public class PosManager : MonoBehaviour
{
    Dictionary<int, Vector2> lstPos;

    public static PosManager Instance { get { return instance; } set { } }
    static PosManager instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void LoadCsv()
    {
        TextAsset txtFile = Resources.Load("CSV/mst_Pos") as TextAsset;
        string[] lines = txtFile.text.Split('\n');
        lstPos = new Dictionary<int, Vector2>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] parts = lines[i].Split(',');
            // The indexer keeps the last row for a repeated id. Invariant culture makes "0.5" read
            // the same under any locale.
            lstPos[int.Parse(parts[0])] = new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
        }
    }

    public Vector2 GetPosVector2(int id)
    {
        // Throws KeyNotFoundException for an id not in the file.
        return lstPos[id];
    }
}
