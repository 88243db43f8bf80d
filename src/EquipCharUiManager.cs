/*
 * Builds the character equipment list from EquipCharManager's entries, one ItemEquipChar prefab
 * per entry, and links every item to a single detail panel. The first entry is shown and
 * highlighted at start. Clicking any item shows that item and moves the highlight to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipCharUiManager : MonoBehaviour
{
    public Transform m_Parent;
    public EquipCharDetail m_Detail;
    private List<ItemEquipChar> lstItem = new List<ItemEquipChar>();
    // Use this for initialization
    void Start()
    {
        LoadData();
    }
    private void LoadData()
    {
        EquipCharData[] datas = EquipCharManager.Instance.GetDatas();
        for (int i = 0; i < datas.Length; i++)
        {
            ItemEquipChar item = Instantiate(Resources.Load("ItemEquipChar", typeof(ItemEquipChar))) as ItemEquipChar;
            item.transform.SetParent(m_Parent, false);
            item.SetData(datas[i]);
            item.OnClick += Item_OnClick;
            if (i == 0)
            {
                m_Detail.ShowData(datas[i]);
                item.SetSelect(datas[0]);
            }
            else
            {
                // Every item is compared with the first entry, so only the first one is
                // highlighted.
                item.SetSelect(datas[0]);
            }
        
            lstItem.Add(item);
        }
    }

    void Item_OnClick(EquipCharData data)
    {
       
        m_Detail.ShowData(data);
        // Every item checks itself against the clicked entry's Id, which also clears the old
        // highlight.
        for (int i = 0; i < lstItem.Count; i++)
        {
            lstItem[i].SetSelect(data);
        }
    }

  
}
