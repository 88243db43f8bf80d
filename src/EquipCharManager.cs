/*
 * Keeps the character equipment catalog as a persistent singleton. Awake loads rows from the
 * mst_EquipChar CSV, reads each entry's saved level from PlayerPrefs and lets the entry compute
 * its effect. It applies that effect to EffectManager when the level is above zero. Start and
 * every SaveLevel report to StatsManager how many entries have a level above zero.
 */
using UnityEngine;

public class EquipCharManager : MonoBehaviour
{
    static EquipCharManager instance=null;
    public static EquipCharManager Instance
    {
        get
        {
            return EquipCharManager.instance;
        }
        set
        {
            
        }
    }
    private EquipCharData[] equipCharDatas;
    private Sprite[] spriteIcons;
    private string KeyLevel = "EquipCharLevel";
    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself at once.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
            LoadIcon();
            for (int i = 0; i < equipCharDatas.Length; i++)
            {
                EquipCharData data = equipCharDatas[i];
                LoadLevel(data);
               
                data.CalEffect();
                if (data.Level > 0)
                {
                    // EffectManager.Instance must already exist during this Awake.
                    EffectManager.Instance.UpdateEffect(data.EffectType, 0, (float)data.EffectFinal);
                }
            }
           
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
      
    }
    // Use this for initialization
    void Start()
    {
        UpdateEquipCharStatus();

    }
    private void LoadCsv()
    {
        TextAsset buffData = Resources.Load("CSV/mst_EquipChar") as TextAsset;
        string[] data = buffData.text.Split(new char[] { '\n' });
        // Row 0 is the header, so n lines give n - 1 entries.
        equipCharDatas = new EquipCharData[data.Length - 1];
        for (int i = 1; i < data.Length; i++)
        {
            string[] row = data[i].Split(new char[] { ',' });
            equipCharDatas[i - 1] = new EquipCharData(row);
        }
    }
    private void LoadIcon()
    {
        spriteIcons = Resources.LoadAll<Sprite>("Ico_EquipChar");
    }
    public Sprite GetIcon(int id)
    {
        for (int i = 0; i < spriteIcons.Length; i++)
        {
            // Sprites are matched by name; for example, id 5 looks for "ico_equipchar_5". With no
            // match, the first loaded sprite is returned.
            if (spriteIcons[i].name == string.Format("ico_equipchar_{0}", id))
            {
                return spriteIcons[i];
            }
        }
        return spriteIcons[0];
    }

    public void SaveLevel(EquipCharData data)
    {
        // The key is KeyLevel plus Id; for example, Id 3 is stored under "EquipCharLevel3".
        PlayerPrefs.SetInt(KeyLevel + data.Id, data.Level);
        UpdateEquipCharStatus();
    }
    public void LoadLevel(EquipCharData data)
    {
        // Without a saved key, the level set by the constructor stays.
        if (PlayerPrefs.HasKey(KeyLevel + data.Id))
        {
            data.Level = PlayerPrefs.GetInt(KeyLevel + data.Id);
        }
    }
    public EquipCharData[] GetDatas()
    {
        // The array itself is returned, so callers share these entries.
        return equipCharDatas;
    }
    public EquipCharData GetRandom()
    {
        // Each entry has an equal chance; Random.Range with ints excludes the upper bound.
        int rdom = Random.Range(0, equipCharDatas.Length);
        return equipCharDatas[rdom];
    }

    public void UpdateEquipCharStatus()
    {
        int count = 0;
        for (int i = 0; i < equipCharDatas.Length; i++)
        {
            EquipCharData item = equipCharDatas[i];
            if (item.Level > 0)
            {
                count++;
            }
        }
        StatsManager.Instance.CollectEquipChar(count);
    }
}
