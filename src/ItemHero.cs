/*
 * Shows the hero's level-up row: level, damage, level-up cost and gain, the buff progress gauge
 * and the player name. Start defers loading the hero data and cost resource to the end of the
 * frame and only then subscribes to the resource, buy-type and hero-data events, so the handlers
 * that use those fields run after they are set. OnLvUP levels the hero and pops up the damage
 * multiplier when it changes, and OnEvent refreshes cost, button state and labels as the game's
 * data changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using System;

public class ItemHero : MonoBehaviour, IListener
{
    public MyButton BtLvUp;

    public Text lbLv;
    public Text lbLvUp;
    public Text lbDmg;
    public Text lbCost;
    public Text lbAtkUp;
    public Image gaugeBuffCommon;
    public Image imgFrame;

    public Text lbName;

    private HeroData m_HeroData;
    private ResourceData m_Cost;

    void Start()
    {
        StartCoroutine(InitNextFrame());
        // Name updates are subscribed at once because they need no hero data.
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_NAME, this);
    }

    IEnumerator InitNextFrame()
    {
        yield return new WaitForEndOfFrame();
        // The resource whose current value is compared against the level-up cost.
        m_Cost = ResourceManager.Instance.GetResource(1);
        m_HeroData = Hero.Instance.GetHeroData();
        UpdateInfo();
        UpdateBtLvUp();
        UpdateBuffGauge();
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESOURCE, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_TYPEBUY, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_HERO_DATA, this);
        lbName.text = PlayFabAuthManager.Instance.PlayerName;
    }

    private void UpdateBuffGauge()
    {
        // With no further buff the gauge shows full.
        if (m_HeroData.BuffNext == null)
        {
            gaugeBuffCommon.fillAmount = 1;
        }
        else
        {
            int min = m_HeroData.BuffPre != null ? m_HeroData.BuffPre.ConditionLv : 0;
            int max = m_HeroData.BuffNext != null ? m_HeroData.BuffNext.ConditionLv : 0;
            int con = max - min;
            // Progress between the previous and next buff levels: previous at 10, next at 25 and
            // level 16 give (16 - 10) / 15 = 0.4; with no previous buff the range starts at 0.
            gaugeBuffCommon.fillAmount = con == 0 ? 1 : ((float)(m_HeroData.Lv - min) / con);
        }
    }

    public void OnLvUP()
    {
        // The tutorial advances even when the button is disabled.
        TutorialManager.Instance.NextStep();
        if (BtLvUp.m_IsEnable)
        {
            int oldLv = m_HeroData.Lv;
            Hero.Instance.LvUp();
            SoundScripts.Instance.PlaySoundLvUp();
            // The buff multiplier gained between the old and new level; a value of 1 means no
            // change, so no popup is shown.
            var upValue = BuffManager.Instance.GetValueUpHeroBuff(oldLv, m_HeroData.Lv);
            if (upValue != 1)
            {
                UpBuffAnimation upValueAn = Instantiate(Resources.Load("UpBuffCommon", typeof(UpBuffAnimation))) as UpBuffAnimation;
                upValueAn.Show(string.Format("X{0}\nDPS", upValue.ToString()));
                // Keeps the popup's local layout when it is placed under the frame.
                upValueAn.transform.SetParent(imgFrame.transform, false);
            }
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_RESOURCE:
                ResourceData dt = (ResourceData)Pram;
                // Only a change in the cost resource affects affordability.
                if (dt.Id == m_Cost.Id)
                {
                    m_HeroData.CalCost();
                    UpdateBtLvUp();
                }
                break;
            case EVENT_TYPE.UPDATE_TYPEBUY:
                m_HeroData.CalCost();
                UpdateBtLvUp();
                break;
            case EVENT_TYPE.UPDATE_HERO_DATA:
                UpdateInfo();
                UpdateBtLvUp();
                UpdateBuffGauge();
                break;
            case EVENT_TYPE.UPDATE_NAME:
                lbName.text = PlayFabAuthManager.Instance.PlayerName;
                break;

            default:
                break;
        }
    }

    public void OnShowDetail()
    {
        UiManager.Instance.ShowPopupHeroDetail(m_HeroData);
    }

    private void UpdateBtLvUp()
    {
        lbCost.text = string.Format("{0}", Carry.Convert(m_HeroData.CostFinal));

        // Enabled only when the current amount covers the final cost.
        BtLvUp.SetEnable(m_HeroData.CostFinal <= m_Cost.ValueCurrent);
        
        lbLvUp.text = string.Format("x{0}", m_HeroData.LevelUp);
        lbAtkUp.text = string.Format("+{0} DMG", Carry.Convert(m_HeroData.AtkUp));
        if (BtLvUp.m_IsEnable)
        {
            // Shown each time the refresh finds the button enabled.
            TutorialManager.Instance.ShowTutorial((int)TUTORIAL_STEP.CLICK_LVUP);
        }
    }

    private void UpdateInfo()
    {
        lbLv.text = string.Format("{0}", m_HeroData.Lv);
        lbDmg.text = string.Format("{0}", Carry.Convert(m_HeroData.AtkFinal));
    }

    
}
