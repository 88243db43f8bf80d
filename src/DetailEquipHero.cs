/*
 * Shows one hero equipment item in a detail panel: its slot title, main effect, up to two options,
 * name, rank, level, frame, icon and sale price. ShowDetail must be called first, because it
 * stores the item that the sell button, the equip button and the UPDATE_DOUBLE_GOLD refresh all
 * read. For five effect ids it prints how much this item would change each stat compared with the
 * item worn in the same slot. Selling and equipping hand the item to EquipHeroManager and then
 * destroy the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DetailEquipHero : MonoBehaviour, IListener
{
    public MyButton BtSell;
    public MyButton BtEquip;
    public GameObject lbEquipped;
    public GameObject status2;
    public Text lbEffect;
    public Text lbEffectValue;

    public Text lbOption1;
    public Text lbOption2;
    public Text lbOption1Value;
    public Text lbOption2Value;

    public Text LbLv;
    public Text LbName;
    public Text LbGoldGet;
    /// <summary>
    /// Sale price, set in ShowDetail and on UPDATE_DOUBLE_GOLD; it is also the coin amount flown
    /// when the item is sold.
    /// </summary>
    private double goldGet;
    private EquipHeroData m_data;
    public GameObject goWhenEquiped;
    public Text lbTapDmg;
    public Text lbDps;
    public Text lbCriticalChance;
    public Text lbCriticalDmg;
    public Text lbTotalGold;
    public Text lbRank;
    public Text lbTitle;
    public Image imgFrame;
    public Image imgIcon;
    private float TapDmg = 0;//301
    private float Dps = 0;//401
    private float CriticalChance = 0;//303
    private float CriticalEffect = 0;//304
    private float GoldBonus = 0;//112

    private float TapDmg1 = 0;//301
    private float Dps1 = 0;//401
    private float CriticalChance1 = 0;//303
    private float CriticalEffect1 = 0;//304
    private float GoldBonus1 = 0;//112
    // Use this for initialization
    void Start()
    {
        BtEquip.GetComponent<MyButtonEvent>().OnClick += BtEquip_OnClick;
        BtSell.GetComponent<MyButtonEvent>().OnClick += BtSell_OnClick;
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_DOUBLE_GOLD, this);
    }
    public void OnEvent(EVENT_TYPE Event_Type, UnityEngine.Component Sender, object param = null)
    {
        if (Event_Type == EVENT_TYPE.UPDATE_DOUBLE_GOLD)
        {
            // The price is recomputed from the current mob gold, so the label follows gold changes
            // while the panel is open. Example: Rank 2 with mob gold 150 gives 300 before rounding
            // up.
            goldGet = m_data.Rank * StageManager.Instance.GetMobGoldNormal;
            goldGet = Common.RoundUp(goldGet);
            LbGoldGet.text = Carry.Convert(goldGet);
        }
    }
    void BtSell_OnClick()
    {
        // Coins are flown before the item is removed, using the same value the price label shows.
        PoolCoinFly.Instance.MoveDirect(Vector3.zero, 1, goldGet, 10, true);
        EquipHeroManager.Instance.SellEquip(m_data);
        // SellEquip has already saved the change, so the panel only has to close itself.
        Destroy(this.gameObject);
      
    }
    void BtEquip_OnClick()
    {
        EquipHeroManager.Instance.SetEquip(m_data);
        Destroy(gameObject);
    }
    public void ShowDetail(EquipHeroData equip)
    {
        m_data = equip;
        // A worn item shows only the equipped label; sell, equip and the comparison block are
        // hidden.
        if (equip.IsEquip)
        {
            status2.SetActive(false);
            lbEquipped.SetActive(true);
            BtSell.gameObject.SetActive(false);
            BtEquip.gameObject.SetActive(false);
            goWhenEquiped.SetActive(false);
        }
        else
        {
            lbEquipped.SetActive(false);
            status2.SetActive(true);
            BtSell.gameObject.SetActive(true);
            BtEquip.gameObject.SetActive(true);
            goWhenEquiped.SetActive(true);

        }

        // EquipType is compared with the enum cast to int; any type other than WEAPON or BODY gets
        // the third title.
        if (equip.EquipType == (int)EQUIPMENT_HERO_TYPE.WEAPON)
        {
            lbTitle.text = WordManager.GetText(WordManager.GetWordById(4101));
        }
        else if (equip.EquipType == (int)EQUIPMENT_HERO_TYPE.BODY)
        {
            lbTitle.text = WordManager.GetText(WordManager.GetWordById(4102));
        }
        else
        {
            lbTitle.text = WordManager.GetText(WordManager.GetWordById(4103));
        }

        lbEffect.text = WordManager.GetText(WordManager.GetWord(12, equip.EffectType, equip.EffectTarget));
        lbEffectValue.text = Carry.ConvetEf(equip.EffectType, equip.EffectTarget, equip.EffectFinal);

        // Only the first two options are shown and any further ones are ignored. Missing options
        // are blanked so that text from an earlier item does not remain.
        List<EquipOption> lstData = EquipOptionManager.Instance.GetEquip(equip.Id);
        if (lstData.Count >= 1)
        {
            lbOption1.text = WordManager.GetText(WordManager.GetWord(12, lstData[0].EffectType, lstData[0].EffectTarget));
            lbOption1Value.text = Carry.ConvetEf(lstData[0].EffectType, lstData[0].EffectTarget, lstData[0].EffectFinal);
            if (lstData.Count >= 2)
            {
                lbOption2.text = WordManager.GetText(WordManager.GetWord(12, lstData[1].EffectType, lstData[1].EffectTarget));
                lbOption2Value.text = Carry.ConvetEf(lstData[1].EffectType, lstData[1].EffectTarget, lstData[1].EffectFinal);
            }
            else
            {
                lbOption2.text = string.Empty;
                lbOption2Value.text = string.Empty;
            }
        }
        else
        {
            lbOption1.text = string.Empty;
            lbOption1Value.text = string.Empty;
            lbOption2.text = string.Empty;
            lbOption2Value.text = string.Empty;
        }
        LbName.text = WordManager.GetText(equip.WordName);
        lbRank.text = WordManager.GetText(equip.WordRank);
        LbLv.text =equip.Level.ToString();
        // Uses the same price rule as the UPDATE_DOUBLE_GOLD refresh.
        goldGet = m_data.Rank * StageManager.Instance.GetMobGoldNormal;
        goldGet = Common.RoundUp(goldGet);
        LbGoldGet.text = Carry.Convert(goldGet);
        // equipWorn is null when nothing is worn in this slot; then the comparison is against zero.
        EquipHeroData equipWorn = EquipHeroManager.Instance.GetItemEquipped(equip.EquipType);
        List<EquipOption> lstOptionWorn = new List<EquipOption>();
        if (equipWorn != null)
        {
            lstOptionWorn = EquipOptionManager.Instance.GetEquip(equipWorn.Id);
        }
        // Each value is this item's total for one effect id minus the worn item's total. When this
        // item is the one GetItemEquipped returns, every change is zero.
        float effectTapDmg = GetValueChange(301, equip, lstData, equipWorn, lstOptionWorn);
        float effectDpsAtk = GetValueChange(401, equip, lstData, equipWorn, lstOptionWorn);
        float effectCriticalChance = GetValueChange(303, equip, lstData, equipWorn, lstOptionWorn);
        float effectCriticalBonus = GetValueChange(304, equip, lstData, equipWorn, lstOptionWorn);
        float effectGold = GetValueChange(112, equip, lstData, equipWorn, lstOptionWorn);
        // A plus sign is added only for positive values; negative values keep their own minus sign
        // and zero prints as "0%". Example: 0.125 becomes "+12.5%".
        lbTapDmg.text =string.Format("{0}{1}", effectTapDmg > 0 ? "+" : string.Empty, string.Format("{0:0.##}%", effectTapDmg * 100));
        lbDps.text =  string.Format("{0}{1}", effectDpsAtk > 0 ? "+" : string.Empty,string.Format("{0:0.##}%", effectDpsAtk * 100));
        lbCriticalChance.text = string.Format("{0}{1}", effectCriticalChance > 0 ? "+" : string.Empty, string.Format("{0:0.##}%", effectCriticalChance * 100));
        lbCriticalDmg.text = string.Format("{0}{1}", effectCriticalBonus > 0 ? "+" : string.Empty, string.Format("{0:0.##}%", effectCriticalBonus * 100));
        lbTotalGold.text = string.Format("{0}{1}", effectGold > 0 ? "+" : string.Empty, string.Format("{0:0.##}%", effectGold * 100));
        // GetFrame picks the frame sprite at index Rank - 1.
        imgFrame.sprite = EquipHeroManager.Instance.GetFrame(equip.Rank);
        // GetIcon returns null when no sprite is named for IdCsv.
        imgIcon.sprite = EquipHeroManager.Instance.GetIcon(equip.IdCsv);
    }
    /// <summary>
    /// Adds the main effect and every option whose EffectType equals id, first for the candidate
    /// and then for the worn item, and returns candidate minus worn. Example: for id 301, a
    /// candidate main effect of 0.2 plus an option of 0.05, against a worn main effect of 0.1,
    /// gives 0.15. With no worn item the worn total stays 0.
    /// </summary>
    private float GetValueChange(int id, EquipHeroData equip, List<EquipOption> lstOption, EquipHeroData equipWorn, List<EquipOption> lstOptionWorn)
    {
        float value = 0;
        if (equip.EffectType == id)
        {
            value += equip.EffectFinal;
        }
        for (int i = 0; i < lstOption.Count; i++)
        {
            if (lstOption[i].EffectType == id)
            {
                value += lstOption[i].EffectFinal;
            }
        }
        float valueWorn = 0;
        if (equipWorn != null)
        {
            if (equipWorn.EffectType == id)
            {
                valueWorn += equipWorn.EffectFinal;
            }
            for (int i = 0; i < lstOptionWorn.Count; i++)
            {
                if (lstOptionWorn[i].EffectType == id)
                {
                    valueWorn += lstOptionWorn[i].EffectFinal;
                }
            }
        }

        return value - valueWorn;
    }
}
