/*
 * Binds one quest to a row. SetData fills the progress, reward and name labels and enables the
 * claim button once progress reaches the goal. GetValue pays the reward, asks QuestManager for the
 * replacement quest and rebinds the row to it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestItem : MonoBehaviour {
	public Text lbName;
	public Text lbValue;
	public MyButton BtGet;
	public Text lbValueGet;
	QuestData m_Data;
	// Use this for initialization
	void Start () {
	
	}
	public void SetData(QuestData quest)
	{
		m_Data=quest;
		m_Data.CalEffectFinal();
		// Progress reads as current over goal, for example "4/10".
		lbValue.text=string.Format("{0}/{1}",Carry.Convert(m_Data.ValueCurrent),Carry.Convert(m_Data.ConditionFinal));
		lbValueGet.text=Carry.Convert(m_Data.EffectFinal);
		lbName.text=WordManager.GetTextHasValue(m_Data.WordName,m_Data.ConditionFinal);
		CheckButton();
	}
	void CheckButton()
	{
		if (m_Data.ValueCurrent>=m_Data.ConditionFinal)
		{
			BtGet.SetEnable(true, false);
		}
		else
		{
			BtGet.SetEnable(false, false);
		}
	}
	public void GetValue()
	{
		if (BtGet.m_IsEnable)
		{
			PoolCoinFly.Instance.MoveDirect(BtGet.transform.position,m_Data.EffectId,m_Data.EffectFinal,10,true);
			QuestData quest=QuestManager.Instance.FinishQuest(m_Data);
			SetData(quest);
			SoundScripts.Instance.PlaySoundLvUp();
		}
	}
}
