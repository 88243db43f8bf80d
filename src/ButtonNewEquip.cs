/*
 * Shows how many new equipment drops are waiting to be claimed, and hides itself when there are
 * none. The count comes from EquipHeroManager.NumNewEquip in Start and again whenever
 * GET_NEW_EQUIP or UPDATE_RESET_UI is posted. Clicking the button claims every pending item
 * through EquipHeroManager.OnGet.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonNewEquip : MonoBehaviour, IListener
{
    public Text lbNewEquip;
    // Use this for initialization
    void Start()
    {
        int num = EquipHeroManager.Instance.NumNewEquip;
        lbNewEquip.text = num.ToString();
        // A count of zero deactivates the button, but Start still runs to the end, so the
        // listeners below are added either way.
        if (num > 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        EventManager.Instance.AddListener(EVENT_TYPE.GET_NEW_EQUIP, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESET_UI, this);
    }
    public void OnGetNewEquip()
    {
        SoundScripts.Instance.PlaySoundOpen();
        // OnGet moves all pending drops into the inventory and opens their popups; once the popups
        // close it posts GET_NEW_EQUIP, which refreshes this counter.
        EquipHeroManager.Instance.OnGet();
    }
    public void OnEvent(EVENT_TYPE Event_Type, UnityEngine.Component Sender, object param = null)
    {
        if (Event_Type == EVENT_TYPE.GET_NEW_EQUIP)
        {
            int num = EquipHeroManager.Instance.NumNewEquip;
            lbNewEquip.text = num.ToString();
            if (num > 0)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        // This event gets the same refresh as GET_NEW_EQUIP.
        if (Event_Type == EVENT_TYPE.UPDATE_RESET_UI)
        {
            int num = EquipHeroManager.Instance.NumNewEquip;
            lbNewEquip.text = num.ToString();
            if (num > 0)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
