/*
 * Holds every skill from a CSV resource, along with their icons and saved levels, and applies
 * skills in play. Awake loads the table and icons for the one kept instance, and Start reads each
 * level from PlayerPrefs and recalculates the skill. ActiveSkill and UnActiveSkill dispatch by
 * skill id to hero changes, effect entries in EffectManager and a spawned visual, and they post
 * events so listeners refresh. RESET_GAME sets every level to zero and saves it.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour,IListener
{
	private static SkillManager instance=null;
	
	public static SkillManager Instance {
		get {
			return instance;
		}
		set {
		}
	}

	SkillData[] skillDatas;
	Sprite[] IconSkillMin;
	Sprite[] IconSkill;
	string KeySkillLv="SkillLv";
	/// <summary>
	/// Effect amounts are stored at activation, so removal takes off the same amount that was added
	/// even if EffectFinal changes in between.
	/// </summary>
	float skill2Ef;
	float skill3Ef;
	float skill4Ef;
	SkillEffectRateUp skillEffect2;
	SkillEffectRateUp skillEffect3;
	void Awake()
	{
		if (instance==null)
		{
			instance=this;
			DontDestroyOnLoad(this.gameObject);
            // Loading in Awake makes the table and icons ready for lookups made from other Start
            // methods.
            LoadCsv();
			LoadIcon();
		}
		else
		{
			DestroyImmediate(this.gameObject);
		}
	}
	// Use this for initialization
	void Start()
	{
		for (int i = 0; i < skillDatas.Length; i++)
		{
			SkillData skill=skillDatas[i];
			LoadLv(skill);
			skill.GetEffect();
			skill.CalData();		
		}
		EventManager.Instance.AddListener(EVENT_TYPE.RESET_GAME,this);
	}
	void LoadIcon()
	{
		IconSkillMin=Resources.LoadAll<Sprite>("Ico_Skill_Min");
		IconSkill=Resources.LoadAll<Sprite>("Ico_Skill");
	}
	public Sprite GetIconSkillMin(int id)
	{
		for (int i = 0; i < IconSkillMin.Length; i++)
		{
			// Icons are matched by sprite name, for id 3 "ico_skill_3_min". A missing icon returns
			// null.
			if (IconSkillMin[i].name==string.Format("ico_skill_{0}_min",id))
			{
				return IconSkillMin[i];
			}
		}
		return null;
	}
	public Sprite GetIconSkill(int id)
	{
		for (int i = 0; i < IconSkill.Length; i++)
		{
			if (IconSkill[i].name==string.Format("ico_skill_{0}",id))
			{
				return IconSkill[i];
			}
		}
		return null;
	}
	void LoadCsv()
	{
		TextAsset txt=Resources.Load("CSV/mst_Skill") as TextAsset;
		string[] arrayString = txt.text.Split("\n"[0]);
		// The first CSV line is a header, so the array holds one skill per remaining line.
		skillDatas=new SkillData[arrayString.Length-1];
		for (int i = 1; i < arrayString.Length; i++)
		{
			string[] arrayRow = arrayString[i].Split(","[0]);
			skillDatas[i-1]=new SkillData(arrayRow);
			
		}
	}
	public void SaveLv(SkillData skill)
	{
		// Saved under "SkillLv" plus the id, for example "SkillLv2".
		PlayerPrefs.SetInt (KeySkillLv+skill.Id,skill.Level);
	}
	public void LoadLv(SkillData skill)
	{
		if (PlayerPrefs.HasKey (KeySkillLv+skill.Id))
		{
			skill.Level = PlayerPrefs.GetInt (KeySkillLv+skill.Id);
		}
		else {
			// A skill with no saved level starts at 0, which the item views treat as locked.
			skill.Level=0;
		}
	}
	public SkillData GetSkillData(int id)
	{
		for (int i = 0; i < skillDatas.Length; i++)
		{
			if (skillDatas[i].Id==id)
			{
				return skillDatas[i];
			}
		}
		return null;
	}
	public SkillData[] GetAllSkillData()
	{
		return skillDatas;
	}
	public int GetNumSkill()
	{
		int num=0;
		for (int i = 0; i < skillDatas.Length; i++)
		{
			if (skillDatas[i].Level>0)
				num++;
		}
		return num;
	}
	public int GetTotalLv()
	{
		int num=0;
		for (int i = 0; i < skillDatas.Length; i++)
		{
			if (skillDatas[i].Level>0)
				num+=skillDatas[i].Level;
		}
		return num;
	}
	public void ActiveSkill(SkillData skill)
	{
		EventManager.Instance.PostNotification(EVENT_TYPE.USE_SKILL,this,skill);
		StatsManager.Instance.UseSkill(skill);
		// Ids 1 to 5 each have their own handler. Any other id only gets the event and the
		// StatsManager call.
		switch (skill.Id)
		{
		case 1:
			ActiveSkill1(skill);
			break;
		case 2:
			ActiveSkill2(skill);
			break;
		case 3:
			ActiveSkill3(skill);
			break;
		case 4:
			ActiveSkill4(skill);
			break;
		case 5:
			Hero.Instance.Clone(skill,true);
			break;
		}
	}
	public void UnActiveSkill(SkillData skill)
	{
		// Skill 1 has no case here, so nothing is undone for it.
		switch (skill.Id)
		{
		case 2:
			UnActiveSkill2(skill);
			break;
		case 3:
			UnActiveSkill3(skill);
			break;
		case 4:
			UnActiveSkill4(skill);
			break;	
		case 5:
			Hero.Instance.Clone(skill,false);
			break;	
	}
	}
	
	void ActiveSkill1(SkillData skill)
	{
		Hero.Instance.ActiveSkill1(skill.EffectFinal);
	}
	void ActiveSkill2(SkillData skill)
	{
		skill2Ef=skill.EffectFinal;
		EffectManager.Instance.UpdateEffect(303,0,skill.EffectFinal);
		// The spawned visual is kept so UnActiveSkill2 can call TurnOf on it. It is placed at the
		// position of the hero's spine object.
		skillEffect2=Instantiate(Resources.Load("EF/Skill2",typeof(SkillEffectRateUp))) as SkillEffectRateUp;
		skillEffect2.transform.position=Hero.Instance.m_HeroSpine.transform.position;
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT,this);
	}
	void ActiveSkill3(SkillData skill)
	{
		skill3Ef=skill.EffectFinal;
		EffectManager.Instance.UpdateEffect(403,0,skill.EffectFinal);
		Hero.Instance.ActiveSkill3(true);
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT,this);
		
	}
	void ActiveSkill4(SkillData skill)
	{
		skill4Ef=skill.EffectFinal;
		EffectManager.Instance.UpdateEffect(301,0,skill.EffectFinal);
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT,this);
		
	}
	void UnActiveSkill2(SkillData skill)
	{
		EffectManager.Instance.RemoveEffect(303,0,skill2Ef);
		skillEffect2.TurnOf();
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT,this);
	}
	void UnActiveSkill3(SkillData skill)
	{
		EffectManager.Instance.RemoveEffect(403,0,skill3Ef);
		Hero.Instance.ActiveSkill3(false);
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT,this);
		
	}
	void UnActiveSkill4(SkillData skill)
	{
		EffectManager.Instance.RemoveEffect(301,0,skill4Ef);
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT,this);
	}
	#region IListener implementation
	public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object param = null)
	{
		switch (Event_Type)
		{
			case EVENT_TYPE.RESET_GAME:
				// CalData runs after each level is zeroed and saved, as Start does after loading.
				for (int i = 0; i < skillDatas.Length; i++)
				{
					SkillData skill=skillDatas[i];
					skill.Level=0;
					SaveLv(skill);
					skill.CalData();	
				}
			break;
		}
	}
	#endregion
}
