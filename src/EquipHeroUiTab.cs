using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tab of the hero equipment panel: a row for each owned item of Type (EQUIPMENT_HERO_TYPE),
/// rebuilt when items are received, equipped or sold.
/// </summary>
public class EquipHeroUiTab : MonoBehaviour, IListener
{
    public int Type;
    public Transform Content;

    List<ItemEquipHero> lstItem = new List<ItemEquipHero>();
    bool isListen;

    public void LoadData()
    {
        // Registered here rather than in Awake, because a tab that starts hidden gets no Awake.
        if (!isListen)
        {
            isListen = true;
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_GET_EQUIP, this);
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_EQUIP, this);
            EventManager.Instance.AddListener(EVENT_TYPE.SELL_EQUIP, this);
        }
        for (int i = 0; i < lstItem.Count; i++)
        {
            Destroy(lstItem[i].gameObject);
        }
        lstItem.Clear();
        List<EquipHeroData> lstData = EquipHeroManager.Instance.GetEquipByType(Type);
        for (int i = 0; i < lstData.Count; i++)
        {
            ItemEquipHero item = Instantiate(Resources.Load("ItemEquipHero", typeof(ItemEquipHero))) as ItemEquipHero;
            item.transform.SetParent(Content, false);
            item.SetData(lstData[i]);
            lstItem.Add(item);
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_GET_EQUIP:
            case EVENT_TYPE.UPDATE_EQUIP:
            case EVENT_TYPE.SELL_EQUIP:
                LoadData();
                break;
        }
    }
}
