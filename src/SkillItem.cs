/*
 * Shows one skill in a list row and handles buying its levels. UpdateData binds a SkillData and
 * the resource with id 1 that pays for it. UpdateUI and UpdateButtonUI redraw the labels and
 * decide whether the level-up button is active. OnLvUp charges the cost, raises the level, saves
 * it and posts UPDATE_SKILL_LV.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillItem : MonoBehaviour {
	public GameObject imgShadow;
	public Image imgIcon;
	public Text lbName;
	public Text lbLv;
	public Text lbEffect;
	public Text lbMana;
	public Text lbUnlock;
	public Text lbCost;
	public MyButton BtLvUp;
	public GameObject ico_LvUp;
	public GameObject goAttention;
	SkillData m_Data;
	ResourceData m_Cost;
	Word WordUnlock;
	Word WordUnlockLv;
	// Use this for initialization
	void Start () {
	
	}
	public void UpdateData(SkillData data)
	{
		m_Data=data;
		if (m_Data!=null)
		{
			WordUnlock=WordManager.GetWordById(2003);
			WordUnlockLv=WordManager.GetWordById(2004);
			lbName.text=WordManager.GetText(m_Data.WordName);
			m_Cost=ResourceManager.Instance.GetResource(1);
			imgIcon.sprite=SkillManager.Instance.GetIconSkill(m_Data.Id);
			UpdateUI();
		}
		else
		{
			// A null skill hides the row, and UpdateUI and UpdateButtonUI then return early.
			this.gameObject.SetActive(false);
			Debug.LogError(string.Format("Null skill id"));
		}
	}
	public void OnShowDetail()
	{
		UiManager.Instance.ShowPopupHeroDetail(Hero.Instance.GetHeroData());
	}
	public void OnLvUp()
	{
		if(BtLvUp.m_IsEnable)
		{
			// Read before the level rises and CalData runs, so the charge is the cost shown for
			// the level being bought.
			double value=m_Data.CostFinal;
			m_Data.Level++;
			m_Data.CalData();
			SkillManager.Instance.SaveLv(m_Data);
			// The cost is paid as a negative change of the resource.
			ResourceManager.Instance.UpdateResourceValue(m_Cost.Id,-value);
			EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_SKILL_LV,this,null);
			UpdateUI();
			SoundScripts.Instance.PlaySoundLvUp();
		}
	}
	public bool IsCanUnlock()
	{
		if(m_Data==null)
		{
			return false;
		}
		// True only for a skill still at level 0 whose button the last UpdateButtonUI enabled.
		if (m_Data.Level==0&&BtLvUp.m_IsEnable)
		{
			return true;
		}
		return false;
	}
	public void UpdateUI()
	{
		if(m_Data==null)
		{
			return;
		}
		lbName.text=WordManager.GetText(m_Data.WordName);
		lbLv.text=m_Data.Level.ToString();
		lbMana.text=string.Format("{0}",m_Data.ManaFinal);
		lbEffect.text=WordManager.GetTextHasValue(m_Data.WordEffect,m_Data.EffectFinal);
		imgShadow.SetActive(m_Data.Level==0);
		UpdateButtonUI();
	}
	public void UpdateButtonUI()
	{
		if(m_Data==null)
		{
			return;
		}
		// At level 0 the button needs the hero level to reach UnlockLv and the cost to be
		// affordable. The attention marker follows only the hero level, so it shows even when
		// funds are short.
		if (m_Data.Level==0)
		{
			int HeroLv=Hero.Instance.GetHeroData().Lv;
			if (HeroLv>=m_Data.UnlockLv)
			{
				lbUnlock.text=WordManager.GetText(WordUnlock);
				BtLvUp.SetEnable(m_Data.CostFinal<=m_Cost.ValueCurrent,true);
			}
			else
			{
				BtLvUp.SetEnable(false,false);
				lbUnlock.text=WordManager.GetTextHasValue(WordUnlockLv,m_Data.UnlockLv);
			}
			goAttention.SetActive(HeroLv>=m_Data.UnlockLv);
		}
		else
		{
			BtLvUp.SetEnable(m_Data.CostFinal<=m_Cost.ValueCurrent,false);
			lbUnlock.text=string.Empty;
			goAttention.SetActive(false);
		}
		ico_LvUp.SetActive(m_Data.Level>0);
		lbCost.text=Carry.Convert(m_Data.CostFinal);
	}
}
