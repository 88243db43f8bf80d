/*
 * Shows an owned hero item's icon, rank frame, level and equipped mark from the data given to
 * SetData, which must run before any click. A click loads the DetailEquipHero prefab, puts it
 * under the UI canvas and opens it on that same item.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Row of one owned hero item; a click opens its detail panel.
/// </summary>
public class ItemEquipHero : MonoBehaviour, IPointerClickHandler
{
    public Image imgIcon;
    public Image imgFrame;
    public Text lbLv;
    public GameObject objEquipped;

    EquipHeroData m_Data;

    public void SetData(EquipHeroData data)
    {
        m_Data = data;
        imgIcon.sprite = EquipHeroManager.Instance.GetIcon(data.IdCsv);
        imgFrame.sprite = EquipHeroManager.Instance.GetFrame(data.Rank);
        lbLv.text = string.Format("Lv. {0}", data.Level);
        objEquipped.SetActive(data.IsEquip);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        DetailEquipHero detail = Instantiate(Resources.Load("DetailEquipHero", typeof(DetailEquipHero))) as DetailEquipHero;
        // Passing false keeps the prefab's local layout instead of its world position.
        detail.transform.SetParent(UiManager.Instance.Canvas, false);
        detail.ShowDetail(m_Data);
    }
}
