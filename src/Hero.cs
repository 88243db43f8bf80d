using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's hero: owns its HeroData (level saved in PlayerPrefs), attacks the mob, levels up
/// for gold and carries out the hero parts of the skills.
/// </summary>
public class Hero : MonoBehaviour, IListener
{
    public static Hero Instance { get { return instance; } set { } }
    static Hero instance = null;

    public HeroSpine m_HeroSpine;
    // Shown while skill 3 is active.
    public GameObject m_Aura;

    HeroData heroData;
    string KeyLv = "HeroLv";
    // What the hero level buffs reached add to effect 301.
    double buffAdded;

    bool isClone;
    float cloneRate;
    float cloneTime;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            heroData = new HeroData();
            LoadLv();
            // Level buffs reached in an earlier game are applied again.
            ApplyHeroBuff();
            CalData();
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_EFFECT, this);
    }

    void Update()
    {
        if (isClone && cloneRate > 0)
        {
            // The clone attacks cloneRate times a second.
            cloneTime += Time.deltaTime;
            float step = 1f / cloneRate;
            while (cloneTime >= step)
            {
                cloneTime -= step;
                Attack();
            }
        }
    }

    void LoadLv()
    {
        if (PlayerPrefs.HasKey(KeyLv))
        {
            heroData.Lv = PlayerPrefs.GetInt(KeyLv);
        }
    }

    void SaveLv()
    {
        PlayerPrefs.SetInt(KeyLv, heroData.Lv);
    }

    /// <summary>
    /// Effect 301 is (1 + what skill 4, equipment and personal buffs add) times the product of
    /// the hero level buffs reached, in whatever order they came: the part the level buffs add
    /// (buffAdded) is worked out again from the rest.
    /// </summary>
    void ApplyHeroBuff()
    {
        EffectData ef = EffectManager.Instance.GetEffectData(301, 0);
        double rest = ef.EffectValue - buffAdded;
        double rate = BuffManager.Instance.GetValueUpHeroBuff(0, heroData.Lv);
        ef.EffectValue = rest * rate;
        buffAdded = rest * (rate - 1);
    }

    void CalData()
    {
        heroData.CalAtk();
        heroData.CalCost();
        heroData.CalCritRate();
        heroData.CalCritEffect();

        // BuffPre is the last level buff reached, BuffNext the first one still ahead.
        heroData.BuffPre = null;
        heroData.BuffNext = null;
        List<BuffData> buffs = BuffManager.Instance.GetBuffs(0, 1);
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].ConditionLv <= heroData.Lv)
            {
                heroData.BuffPre = buffs[i];
            }
            else
            {
                heroData.BuffNext = buffs[i];
                break;
            }
        }
    }

    public HeroData GetHeroData()
    {
        return heroData;
    }

    /// <summary>
    /// Buys heroData.LevelUp levels for CostFinal gold.
    /// </summary>
    public void LvUp()
    {
        double price = heroData.CostFinal;
        int oldLv = heroData.Lv;
        heroData.Lv += heroData.LevelUp;
        SaveLv();
        bool buffUp = BuffManager.Instance.GetValueUpHeroBuff(oldLv, heroData.Lv) != 1;
        ApplyHeroBuff();
        CalData();
        StatsManager.Instance.UpdateHeroData(heroData);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_HERO_DATA, this);
        if (buffUp)
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, this);
        }
        ResourceManager.Instance.UpdateResourceValue(1, -price);
    }

    public void Attack()
    {
        double dmg = heroData.AtkFinal;
        if (Random.Range(0f, 1f) < heroData.CritRateFinal)
        {
            dmg = Common.RoundUp(dmg * heroData.CritEffectFinal);
            StatsManager.Instance.GetCriticalHit();
        }
        m_HeroSpine.PlayAtkSpine();
        StageManager.Instance.Attack(dmg, true);
    }

    /// <summary>
    /// Puts the look of the item on the hero's skeleton.
    /// </summary>
    public void SetEquip(EquipHeroData equip)
    {
        switch ((EQUIPMENT_HERO_TYPE)equip.EquipType)
        {
            case EQUIPMENT_HERO_TYPE.WEAPON:
                m_HeroSpine.SetWeapon(equip.IdCsv);
                break;
            case EQUIPMENT_HERO_TYPE.BODY:
                m_HeroSpine.SetBody(equip.IdCsv);
                break;
            case EQUIPMENT_HERO_TYPE.HEAD:
                m_HeroSpine.SetHead(equip.IdCsv);
                break;
        }
    }

    /// <summary>
    /// Skill 1: one strike of value times the hero's damage.
    /// </summary>
    public void ActiveSkill1(float value)
    {
        m_HeroSpine.PlaySkill1();
        StageManager.Instance.Attack(heroData.AtkFinal * value, true);
    }

    public void ActiveSkill3(bool on)
    {
        m_Aura.SetActive(on);
    }

    /// <summary>
    /// Skill 5: while on, the hero attacks skill.EffectFinal times a second.
    /// </summary>
    public void Clone(SkillData skill, bool on)
    {
        isClone = on;
        cloneRate = skill.EffectFinal;
        cloneTime = 0;
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_EFFECT:
                ApplyHeroBuff();
                CalData();
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_HERO_DATA, this);
                break;
        }
    }
}
