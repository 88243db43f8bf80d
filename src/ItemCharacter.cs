using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A list row for one character. SetData must run before any other member, since every handler
/// reads m_Data and m_Cost.
/// </summary>
public class ItemCharacter : MonoBehaviour, IListener
{
	public GameObject imgShadow;

	public Image imgIcon;
	public Image imgFrame;
	public MyButton BtLvUp;

	public Text lbName;
	public Text lbLv;
	public Text lbLvUp;
	public Text lbDmg;
	public Text lbCost;
	public Text lbAtkUp;

	public Image gaugebuff;

	public Image imgType;
	public Sprite[] spriteType;

	// Buff
	public ItemBuff Buff;
	public Transform m_ParentBuff;

	public GameObject imgUp;

	public UnlockBuffAnimation UnlockBuffNotifi;

	public Text lbUnlockSkill;

	/// <summary>
	/// Holds the spawned personal-buff icons in BuffPersonal order. OnLvUP enables the last entry,
	/// so that entry must be the icon of the first still-locked buff.
	/// </summary>
	List<ItemBuff> lstItem = new List<ItemBuff>();

	/// <summary>
	/// Resource with id 1, the currency spent here. Its ValueCurrent decides whether the level-up
	/// button is enabled.
	/// </summary>
	ResourceData m_Cost;

	[HideInInspector]
    public CharacterData m_Data;

    public GameObject goAttention;

    private void Start()
	{
		
	}

	/// <summary>
	/// Binds the row to a character, builds its buff icons and subscribes to four events. Calling
	/// it again adds a second set of icons, because lstItem is not cleared here.
	/// </summary>
	public void SetData(CharacterData data)
	{
		m_Data = data;

		m_Cost = ResourceManager.Instance.GetResource(1);

		imgIcon.sprite = CharacterManager.Instance.GetIcon(m_Data.Id);

		imgShadow.SetActive(m_Data.Lv == 0);

		// Type values start at 1, so Type 1 shows spriteType[0].
		imgType.sprite = spriteType[m_Data.Type - 1];

		UpdateInfo();
		UpdateBtLvUp();

		UpdateBuffGauge();

		UpdateBuffPersonalIcon();

		lbName.text = WordManager.GetText(m_Data.WordName);

		// add listenner
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESOURCE, this);
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_TYPEBUY, this);
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_CHAR_DATA, this);
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);
	}

	/// <summary>
	/// Spends CostFinal either to unlock the next personal buff (when IsCostBuff) or to level up.
	/// The cost is read before the branch because CalCost in the buff branch can change CostFinal.
	/// </summary>
	public void OnLvUP()
	{
		if (BtLvUp.m_IsEnable)
		{
			SoundScripts.Instance.PlaySoundLvUp();

			double CostTotal = m_Data.CostFinal;

			if (m_Data.IsCostBuff)
			{
				// The last icon belongs to the first locked buff, so enabling it marks that buff
				// as bought.
				lstItem[lstItem.Count - 1].SetEnable();

				BuffManager.Instance.UnlockBuffPersonal(m_Data.BuffUnlock);
				UnlockBuffNotifi.ShowAnimation(m_Data.BuffUnlock);

				m_Data.CalCost();

				UpdateBtLvUp();

				// Adds an icon for the next still-locked buff, if there is one. This keeps at most
				// one locked icon, at the end of lstItem.
				for (int i = 0; i < m_Data.BuffPersonal.Count; i++)
				{
					if (!m_Data.BuffPersonal[i].IsUnlock)
					{
						ItemBuff item = Instantiate(Buff);
						item.SetBuffData(m_Data.BuffPersonal[i]);
						item.transform.SetParent(m_ParentBuff, false);
						lstItem.Add(item);

						break;
					}
				}
			}
			else
			{
				int valueOld = m_Data.Lv;

				CharacterManager.Instance.LevelUp(m_Data);

				UpdateBuffGauge();
				imgShadow.SetActive(m_Data.Lv == 0);

				// A multiplier of 1 is skipped, so the X-DPS popup shows only for other values.
				double upValue = BuffManager.Instance.GetValueUp(m_Data, valueOld, m_Data.Lv);
				if (upValue != 1)
				{
					UpBuffAnimation upValueAn = Instantiate(Resources.Load("UpBuffCommon", typeof(UpBuffAnimation))) as UpBuffAnimation;
					upValueAn.Show(string.Format("X{0}\nDPS", upValue));
					upValueAn.transform.SetParent(imgFrame.transform, false);
				}
			}

			// Charged once here for either branch, using the amount captured before CalCost ran.
			ResourceManager.Instance.UpdateResourceValue(1, -CostTotal);

			TutorialManager.Instance.NextStep();
		}
	}

	public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
	{
		switch (Event_Type)
		{
			// Only changes to the cost resource matter. In BuyMax mode CalCost is rerun before
			// refreshing, as for UPDATE_TYPEBUY. In other modes only the enable state is rechecked
			// against the new balance.
			case EVENT_TYPE.UPDATE_RESOURCE:
				ResourceData data = (ResourceData)Pram;
				if (data.Id == m_Cost.Id)
				{
					if(Common.m_Buy == TYPE_BUY.BuyMax)
					{
						m_Data.CalCost();

						UpdateBtLvUp();
					} else {
						if (m_Data.CostFinal <= m_Cost.ValueCurrent)
					    {
						    // The second SetEnable flag is set only for a hire (level 0) or a buff
						    // purchase.
						    if (m_Data.Lv == 0 || m_Data.IsCostBuff)
						    {
							    BtLvUp.SetEnable(true, true);
						    } else
						    {
							    BtLvUp.SetEnable(true, false);
						    }
					    } else
					    {
						    BtLvUp.SetEnable(false, false);
					    }
					}

					// tutorial
					if (BtLvUp.m_IsEnable && m_Data.Lv == 0 && m_Data.Id == 1 && PlayerPrefs.HasKey(string.Format("{0}{1}", Common.KeyTutorial, (int)TUTORIAL_STEP.CLICK_LVUP)))
					{
						// Runs only while the character with Id 1 is unhired and affordable and
						// the CLICK_LVUP key exists.
						TutorialManager.Instance.AddStep(3, BtLvUp.gameObject);
						TutorialManager.Instance.ShowTutorial(3);
					} 
				}
				break;

			case EVENT_TYPE.UPDATE_TYPEBUY:
				m_Data.CalCost();
				UpdateBtLvUp();
				break;

			case EVENT_TYPE.UPDATE_CHAR_DATA:
				UpdateInfo();
				UpdateBtLvUp();
				break;

			case EVENT_TYPE.UPDATE_WORD:
				lbName.text = WordManager.GetText(m_Data.WordName);
				break;
		}
	}

	/// <summary>
	/// Picks labels for one of three states: buff purchase (only the unlock-skill label), hire at
	/// level 0, or a normal level-up showing the count and the DPS gain. It then enables the button
	/// by comparing CostFinal with the balance.
	/// </summary>
	void UpdateBtLvUp()
	{
        goAttention.SetActive(false);

        if (m_Data.IsCostBuff)
		{
			imgUp.SetActive(false);
			lbLvUp.text = string.Empty;
			lbAtkUp.text = string.Empty;

			lbUnlockSkill.enabled = true;
		} else
		{
			lbUnlockSkill.enabled = false;

			if (m_Data.Lv == 0)
			{
				imgUp.SetActive(false);
				lbLvUp.text = WordManager.GetText(WordManager.GetWordById(3003));

                goAttention.SetActive(true);
            }
			else
			{
				imgUp.SetActive(true);
				lbLvUp.text = string.Format(" x{0}", m_Data.LevelUp);
			}

			lbAtkUp.text = string.Format("+{0} DPS", Carry.Convert(m_Data.AtkUp));
		}

		if (m_Data.CostFinal <= m_Cost.ValueCurrent)
		{
			if (m_Data.Lv == 0 || m_Data.IsCostBuff)
			{
				BtLvUp.SetEnable(true, true);
			} else
			{
				BtLvUp.SetEnable(true, false);
			}
		} else
		{
			BtLvUp.SetEnable(false, false);
		}

		lbCost.text = string.Format("{0}", Carry.Convert(m_Data.CostFinal));

		// tutorial
		if (BtLvUp.m_IsEnable && m_Data.Lv == 0 && m_Data.Id == 1 && PlayerPrefs.HasKey(string.Format("{0}{1}", Common.KeyTutorial, (int)TUTORIAL_STEP.CLICK_LVUP)))
		{
			TutorialManager.Instance.AddStep(3, BtLvUp.gameObject);
			TutorialManager.Instance.ShowTutorial(3);
		}
	}

	public void OnShowDetail()
	{
		UiManager.Instance.ShowPopupCharacterDetail(m_Data);
	}

	public void UpdateUI()
	{
		UpdateInfo();
		UpdateBtLvUp();
	}

	/// <summary>
	/// Fill is the level's progress between the previous and next buff thresholds. For example,
	/// BuffPre at 10, BuffNext at 25 and Lv 16 give 6/15 = 0.4. With no next buff the gauge is
	/// full.
	/// </summary>
	void UpdateBuffGauge()
	{
		if (m_Data.BuffNext == null)
		{
			gaugebuff.fillAmount = 1;
		} else
		{
			int min = (m_Data.BuffPre != null) ? m_Data.BuffPre.ConditionLv : 0;
			int max = (m_Data.BuffNext != null) ? m_Data.BuffNext.ConditionLv : 0;

			int con = max - min;
			// Equal thresholds would divide by zero, so the gauge is shown full instead.
			gaugebuff.fillAmount = (con == 0) ? 1 : (float)(m_Data.Lv - min) / con;
		}
	}

	/// <summary>
	/// Shows the row only for an unhired character and reports whether it did so.
	/// </summary>
	public bool Unlock()
	{
		if (m_Data.Lv == 0)
		{
			gameObject.SetActive(true);

			return true;
		}

		return false;
	}

	void UpdateInfo()
	{
		// Share of total DPS in whole percent. For example, AtkFinal 30 of DpsTotal 200 gives 15.
		// It stays 0 when the total is 0, avoiding a division by zero.
		float DpsPercent = 0f;
		if (CharacterManager.Instance.DpsTotal != 0)
		{
			DpsPercent = (float)((m_Data.AtkFinal / CharacterManager.Instance.DpsTotal) * 100);
			DpsPercent = Mathf.Round(DpsPercent);
		}

		if (m_Data.Lv != 0)
		{
			// Shares of 1% or less print as "<1".
			lbDmg.text = string.Format("{0} ({1}%)", Carry.Convert(m_Data.AtkFinal), DpsPercent > 1 ? DpsPercent.ToString() : "<1");
		} else
		{
			lbDmg.text = string.Format("{0}", Carry.Convert(m_Data.AtkFinal));
		}

		lbLv.text = string.Format("{0}", m_Data.Lv);
	}

	/// <summary>
	/// Creates icons for unlocked buffs in order and stops after the first locked one, so only the
	/// next buff to unlock appears locked.
	/// </summary>
	void UpdateBuffPersonalIcon()
	{
		for (int i = 0; i < m_Data.BuffPersonal.Count; i++)
		{
			ItemBuff item = Instantiate(Buff);
			item.SetBuffData(m_Data.BuffPersonal[i]);
			item.transform.SetParent(m_ParentBuff, false);
			lstItem.Add(item);

			if(!m_Data.BuffPersonal[i].IsUnlock)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Refreshes labels, then destroys and rebuilds every buff icon from the current BuffPersonal
	/// unlock states.
	/// </summary>
	public void OnReset()
	{
		UpdateUI();

		for (int i = 0; i < lstItem.Count; i++)
		{
			Destroy(lstItem[i].gameObject);
		}

		lstItem.Clear();

		UpdateBuffPersonalIcon();
	}

	/// <summary>
	/// True only for an unhired character whose cost the current balance covers.
	/// </summary>
	public bool IsCanHire()
	{
		if(m_Data.Lv == 0 && m_Data.CostFinal <= m_Cost.ValueCurrent)
		{
			return true;
		}

		return false;
	}
}
