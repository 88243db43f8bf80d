/*
 * Turns large numbers into short text, as a value divided by a threshold plus a label, using two
 * 100-slot tables read once from the mst_Carry CSV resource. The tables are static, so the first
 * instance to wake fills them and every static converter reads them afterwards. Convert,
 * ConvertToPercent and ConvertSplit share one two-step search over the thresholds, and ConvetEf
 * fills an effect's text template.
 */
using UnityEngine;
using System.Globalization;

public class Carry : MonoBehaviour
{

    /// <summary>
    /// Thresholds, indexed by CSV row minus one. The search only finds the largest threshold not
    /// above x when the rows ascend.
    /// </summary>
    static double[] num = new double[100];
    /// <summary>
    /// Label for the threshold at the same index.
    /// </summary>
    static string[] lb = new string[100];

    public static Carry Instance { get { return instance; } set { } }
    static Carry instance = null;

    /// <summary>
    /// Only the first instance loads the CSV; a later duplicate removes just this component, not
    /// its game object.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    void LoadCsv()
    {
        TextAsset txtFile = Resources.Load("CSV/mst_Carry") as TextAsset;
        //convert to string
        string txts = txtFile.text;
        //extract each line
        string[] lines = txts.Split('\n');
        // Row 0 is a header. Row i fills slot i-1, so more than 100 data rows do not fit. A row
        // without a number before its first comma, such as a blank last line, makes double.Parse
        // throw.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] parts = lines[i].Split(',');
            num[i - 1] = double.Parse(parts[0], CultureInfo.InvariantCulture);
            lb[i - 1] = parts[1];
        }
    }// LoadCVS


    // Use this for initialization
    void Start()
    {


    }



    /// <summary>
    /// Throws when GetEffectData finds no row for the pair. A template with "%" shows the value
    /// times 100 with at most two decimals, so 0.155 becomes "15.5" in place of "[n]".
    /// </summary>
    public static string ConvetEf(int effType, int effTarget, float value)
    {
        EffectData data = EffectManager.Instance.GetEffectData(effType, effTarget);
        string s = data.ConvertText;

        string basS = value.ToString();
        if (s.Contains("%"))
        {
            value = value * 100;
            basS = string.Format("{0:0.##}", value);
        }

        string result = s.Replace("[n]", basS);
        return result;
    }


    /// <summary>
    /// Coarse pass: checks slots 89, 79, ... 9 and keeps the first one x reaches, or 0 if none.
    /// Fine pass: scans the eleven slots from vt+10 down to vt. Example: if x lies between num[12]
    /// and num[13], the coarse pass stops at 9 and the fine pass stops at 12, giving x/num[12] and
    /// lb[12]. Below num[0], the plain value rounded to two decimals is returned.
    /// </summary>
    public static string Convert(double x)
    {
        string s = string.Empty;
        int i;
        int vt = 0;
        for (i = 89; i >= 0; i -= 10)
        {
            if (x >= num[i])
            {
                vt = i;
                break;
            }
        }
        for (i = vt + 10; i >= vt; i--)
        {
            if (x >= num[i])
            {
                double m = x / num[i];

                s = string.Format("{0:0.##}{1}", m, lb[i]);
                return s;
            }
        }
        return System.Math.Round(x, 2).ToString();
    }

    /// <summary>
    /// The value is scaled before conversion, so 0.5 is converted as 50 and then gets a "%" suffix.
    /// </summary>
    public static string ConvertToPercent(double x)
    {
        string s = string.Empty;

        x = x * 100;

        s = string.Format("{0}%", Convert(x));

        return s;



    }


    /// <summary>
    /// Uses the same search as Convert, but returns the number and label apart: s1 holds the number
    /// and s2 the label.
    /// </summary>
    public static MyString ConvertSplit(double x)
    {
        MyString m;
        int i;
        int vt = 0;
        for (i = 89; i >= 0; i -= 10)
        {
            if (x >= num[i])
            {
                vt = i;
                break;
            }
        }
        for (i = vt + 10; i >= vt; i--)
        {
            if (x >= num[i])
            {
                double mu = x / num[i];
                // Rounding first lets a value such as 999.996 become 1000. The next step then
                // shows it as "1" with the following slot's label instead of "1000".
                mu = System.Math.Round(mu, 2);

                if (mu >= 1000)
                {
                    mu = 1;
                    i++;
                }
                m.s1 = string.Format("{0:0.##}", mu);

                m.s2 = lb[i];
                return m;
            }
        }
        m.s1 = System.Math.Round(x, 2).ToString();
        m.s2 = string.Empty;

        return m;
    }
}
