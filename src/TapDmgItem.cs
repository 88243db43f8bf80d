/*
 * Shows the hero's final attack as formatted text, reading the HeroData object cached in Start and
 * refreshing whenever UPDATE_HERO_DATA is posted.
 */
using UnityEngine;

public class TapDmgItem : MonoBehaviour, IListener
{
    public UnityEngine.UI.Text lbTapDmg;
    HeroData m_heroData;
    // Use this for initialization
    void Start()
    {
        m_heroData = Hero.Instance.GetHeroData();
        UpdateInfo();
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_HERO_DATA, this);
    }

    void UpdateInfo()
    {
        lbTapDmg.text = Carry.Convert(m_heroData.AtkFinal);
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_HERO_DATA:
                UpdateInfo();
                break;
        }
    }
}
