/*
 * Shows the details of the skill whose Id is set on the component, read from SkillManager at Start
 * or on UpdateData. For an unlocked skill the unlock panel is hidden; at level 0 it shows the hero
 * level needed. An unknown Id hides the object and logs an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillItemPopup : MonoBehaviour {
	public Image imgIcon;
	public Text lbName;
	public Text lbLv;
	public Text lbEffect;
	public Text lbMana;
	public Text lbUnlock;
	public GameObject UnlockObj;
	public int Id;
	SkillData m_Data;
	// Use this for initialization
	void Start () {
		UpdateData();
	}
	public void UpdateData()
	{
		m_Data= SkillManager.Instance.GetSkillData(Id);
		if (m_Data!=null)
		{
			lbName.text=WordManager.GetText(m_Data.WordName);
			lbLv.text=m_Data.Level.ToString();
			lbMana.text=string.Format("{0}",m_Data.ManaFinal);
			lbEffect.text=WordManager.GetTextHasValue(m_Data.WordEffect,m_Data.EffectFinal);
			imgIcon.sprite=SkillManager.Instance.GetIconSkill(m_Data.Id);
			if (m_Data.Level>0)
			{
				UnlockObj.SetActive(false);
			}
			else
			{
				UnlockObj.SetActive(true);
				Word wordUnlockLv=WordManager.GetWordById(2004);
				lbUnlock.text=WordManager.GetTextHasValue(wordUnlockLv,m_Data.UnlockLv);
			}
		}
		else
		{
			this.gameObject.SetActive(false);
			Debug.LogError(string.Format("Null skill id {0}",Id));

		}
	}
}
