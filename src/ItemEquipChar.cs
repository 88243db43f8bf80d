/*
 * One entry in the character equipment list. It shows the entry's level and icon, shows a shadow
 * object at level zero, and raises OnClick with its entry when tapped. It shows its highlight when
 * SetSelect is given an entry with the same Id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemEquipChar : MonoBehaviour, IPointerClickHandler
{
    public Text lbLv;
    public Image imgIcon;
    public GameObject imgShadown;
    private EquipCharData m_Data;
    public Image imgSelect;
    // Use this for initialization
    void Start()
    {

    }

    public void SetData(EquipCharData data)
    {
        m_Data = data;
        // Level 0 shows the shadow and no number.
        if (m_Data.Level > 0)
        {
            imgShadown.SetActive(false);
            lbLv.text = string.Format("{0}", m_Data.Level);
        }
        else
        {
            imgShadown.SetActive(true);
            lbLv.text = string.Empty;
        }
        imgIcon.sprite = EquipCharManager.Instance.GetIcon(data.TargetId);
    }


    public delegate void OnItemEquipCharClick(EquipCharData data);
    public event OnItemEquipCharClick OnClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        // A tap with no handler attached only logs an error.
        if (OnClick != null)
        {
            OnClick(m_Data);
        }
        else
        {
            Debug.LogError("null my button event");
        }
    }

    public void SetSelect(EquipCharData selected)
    {
        // Entries are matched by Id, not by reference.
        if (selected.Id == m_Data.Id)
        {
            imgSelect.gameObject.SetActive(true);
        }
        else
        {
            imgSelect.gameObject.SetActive(false);
        }
    }
}
