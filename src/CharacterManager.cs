/*
 * Loads the helpers from mst_Character on first wake and reads each one's saved level. It then
 * works out each helper's damage and next purchase. The CharacterData constructor reads
 * BuffManager and EffectManager, so both must already exist at that point. Every second, the total
 * damage of the hired helpers goes to StageManager.Attack. LevelUp applies the precomputed
 * purchase, saves it, recomputes every helper and posts UPDATE_CHAR_DATA. Effect changes arrive as
 * UPDATE_EFFECT and refresh damage only.
 */
using UnityEngine;

/// <summary>
/// Loads the helpers from mst_Character, keeps their levels in PlayerPrefs and lets their total
/// damage hit the mob once a second.
/// </summary>
public class CharacterManager : MonoBehaviour, IListener
{
    public static CharacterManager Instance { get { return instance; } set { } }
    static CharacterManager instance = null;

    CharacterData[] characterDatas;
    Sprite[] spriteIcons;
    string KeyLv = "CharLv";
    float timeAttack;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
            LoadIcon();
            // Levels must be loaded before CalData, because both damage and price are worked out
            // from Lv.
            for (int i = 0; i < characterDatas.Length; i++)
            {
                LoadLv(characterDatas[i]);
                characterDatas[i].CalData();
            }
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        // A duplicate is destroyed in Awake, so only the kept instance reaches Start and
        // registers.
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_EFFECT, this);
    }

    void Update()
    {
        timeAttack += Time.deltaTime;
        // Subtracting one second, instead of resetting to zero, keeps the remainder. A total of
        // 1.02 leaves 0.02, and a long frame of 2.5 s attacks once now and again on the next
        // frame.
        if (timeAttack >= 1f)
        {
            timeAttack -= 1f;
            double dps = DpsTotal;
            // Nothing is attacked while no helper is hired.
            if (dps > 0)
            {
                StageManager.Instance.Attack(dps, false);
            }
        }
    }

    void LoadCsv()
    {
        TextAsset txt = Resources.Load("CSV/mst_Character") as TextAsset;
        string[] lines = txt.text.Split('\n');
        characterDatas = new CharacterData[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split(',');
            characterDatas[i - 1] = new CharacterData(row);
        }
    }

    void LoadIcon()
    {
        spriteIcons = Resources.LoadAll<Sprite>("Ico_Character");
    }

    void LoadLv(CharacterData data)
    {
        // A helper with no saved level starts at 0, which means not hired.
        data.Lv = PlayerPrefs.HasKey(KeyLv + data.Id) ? PlayerPrefs.GetInt(KeyLv + data.Id) : 0;
    }

    void SaveLv(CharacterData data)
    {
        PlayerPrefs.SetInt(KeyLv + data.Id, data.Lv);
    }

    /// <summary>
    /// The sprite named ico_character_{id}, or null.
    /// </summary>
    public Sprite GetIcon(int id)
    {
        // Returns the first sprite whose name matches exactly.
        for (int i = 0; i < spriteIcons.Length; i++)
        {
            if (spriteIcons[i].name == string.Format("ico_character_{0}", id))
            {
                return spriteIcons[i];
            }
        }
        return null;
    }

    public CharacterData GetCharacterData(int id)
    {
        for (int i = 0; i < characterDatas.Length; i++)
        {
            if (characterDatas[i].Id == id)
            {
                return characterDatas[i];
            }
        }
        return null;
    }

    public CharacterData[] GetAllCharacterData()
    {
        return characterDatas;
    }

    /// <summary>
    /// Raises the helper by data.LevelUp levels; the caller pays.
    /// </summary>
    public void LevelUp(CharacterData data)
    {
        // While a personal buff is waiting to be bought, CalCost sets LevelUp to 0, so Lv stays
        // unchanged here.
        data.Lv += data.LevelUp;
        SaveLv(data);
        // Every helper is recalculated, not just this one, and then listeners and stats are told.
        for (int i = 0; i < characterDatas.Length; i++)
        {
            characterDatas[i].CalData();
        }
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_CHAR_DATA, this);
        StatsManager.Instance.UpdateCharater();
    }

    /// <summary>
    /// Sum of the damage of the hired helpers.
    /// </summary>
    public double DpsTotal
    {
        get
        {
            double dps = 0;
            for (int i = 0; i < characterDatas.Length; i++)
            {
                // Helpers at level 0 are not counted.
                if (characterDatas[i].HasUnlock)
                {
                    dps += characterDatas[i].AtkFinal;
                }
            }
            return dps;
        }
    }

    public int LevelTotal
    {
        get
        {
            // Helpers that are not hired add 0 to the total.
            int lv = 0;
            for (int i = 0; i < characterDatas.Length; i++)
            {
                lv += characterDatas[i].Lv;
            }
            return lv;
        }
    }

    /// <summary>
    /// Number of hired helpers.
    /// </summary>
    public int NumTotal
    {
        get
        {
            int num = 0;
            for (int i = 0; i < characterDatas.Length; i++)
            {
                // A helper counts as hired once Lv is above 0.
                if (characterDatas[i].HasUnlock)
                {
                    num++;
                }
            }
            return num;
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_EFFECT:
                // Only the damage follows effects. BuffUnlock stays, because a buff bought just
                // now is still shown by its ItemCharacter, which calls CalCost afterwards.
                for (int i = 0; i < characterDatas.Length; i++)
                {
                    characterDatas[i].CalAtk();
                }
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_CHAR_DATA, this);
                break;
        }
    }
}
