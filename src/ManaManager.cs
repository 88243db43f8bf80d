using UnityEngine;

/// <summary>
/// Keeps the mana: the maximum grows with the number of skills learned, the mana rises by
/// ManaRecoveryFinal a second up to it, and the current value is saved in PlayerPrefs.
/// </summary>
public class ManaManager : MonoBehaviour, IListener
{
    public static ManaManager Instance { get { return instance; } set { } }
    static ManaManager instance = null;

    ManaData manaData;
    string KeyMana = "Mana";

    public bool IsFull { get { return manaData.ManaValue >= manaData.ManaMax; } }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            manaData = new ManaData();
            if (PlayerPrefs.HasKey(KeyMana))
            {
                manaData.ManaValue = PlayerPrefs.GetFloat(KeyMana);
            }
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        // SkillManager loads the skill levels in its Start, so the maximum is worked out here.
        CalData();
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_SKILL_LV, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_EFFECT, this);
        EventManager.Instance.AddListener(EVENT_TYPE.RESET_GAME, this);
    }

    void Update()
    {
        if (manaData.ManaValue < manaData.ManaMax)
        {
            manaData.ManaValue = Mathf.Min(manaData.ManaMax, manaData.ManaValue + manaData.ManaRecoveryFinal * Time.deltaTime);
            SaveMana();
        }
    }

    void CalData()
    {
        manaData.CalManaMax(SkillManager.Instance.GetNumSkill());
        manaData.CalManaRecovery();
        if (manaData.ManaValue > manaData.ManaMax)
        {
            manaData.ManaValue = manaData.ManaMax;
            SaveMana();
        }
    }

    void SaveMana()
    {
        PlayerPrefs.SetFloat(KeyMana, manaData.ManaValue);
    }

    /// <summary>
    /// Fills the mana to the maximum.
    /// </summary>
    public void Recovery()
    {
        manaData.ManaValue = manaData.ManaMax;
        SaveMana();
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_SKILL_LV:
            case EVENT_TYPE.UPDATE_EFFECT:
            case EVENT_TYPE.RESET_GAME:
                CalData();
                break;
        }
    }
}
