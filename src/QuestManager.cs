/*
 * Keeps the active quests. Start reads the quest table from a CSV resource, then restores the
 * three active quests from PlayerPrefs or draws new random ones, and posts whether any of them is
 * complete. Gameplay reports progress through UpdateQuestValue or KillMob, which add to matching
 * quests, save them and repost that flag. FinishQuest swaps a claimed quest for a new one, and
 * RESET_GAME redraws all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class QuestManager : MonoBehaviour,IListener
{
	private static QuestManager instance=null;
	
	public static QuestManager Instance {
		get {
			return instance;
		}
		set {
		}
	}
	QuestData[] questDatas;
	QuestData[] currentQuest;
	int NumQuest=3;
	void Awake()
	{
		if (instance==null)
		{
			instance=this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			DestroyImmediate(this);
		}
	}
	void LoadCsv()
	{
		TextAsset txt=Resources.Load("CSV/mst_Quest") as TextAsset;
		string[] arrayString = txt.text.Split("\n"[0]);
		// Row 0 is a header, so a file of five lines yields four quests, at indexes 0 to 3.
		int numRow=arrayString.Length-1;
		questDatas=new QuestData[numRow];
		for (int i = 1; i < arrayString.Length; i++)
		{
			string[] arrayRow = arrayString[i].Split(","[0]);
			QuestData quest=new QuestData(arrayRow);
			questDatas[i-1]=quest;
		}
	}
	// Use this for initialization
	void Start ()
	{
		currentQuest=new QuestData[NumQuest];
		LoadCsv();
		LoadCurrentQuest();
		EventManager.Instance.AddListener(EVENT_TYPE.RESET_GAME,this);
		CheckQuestFinish();
	}
	/// <summary>
	/// Posts true as soon as one active quest has progress at or above its goal, and false
	/// otherwise.
	/// </summary>
	void CheckQuestFinish()
	{
		bool isFinish=false;
		for (int i = 0; i < currentQuest.Length; i++)
		{
			if (currentQuest[i].ValueCurrent>=currentQuest[i].ConditionFinal)
			{
				isFinish=true;
				break;
			}
		}
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_FINISH_QUEST,this,isFinish);
	}
	#region Load-Save-Quest

	void LoadCurrentQuest()
	{
		if (PlayerPrefs.HasKey(KeyQuestCurrent))
		{
			string IdString=PlayerPrefs.GetString(KeyQuestCurrent);
			// The saved id string ends with a comma, such as "3,7,12,", so the split gives one
			// extra empty entry that the loop, bounded by currentQuest.Length, never parses.
			string[] arrayRow=IdString.Split(","[0]);
			for (int i = 0; i < currentQuest.Length; i++)
			{
				currentQuest[i]=GetQuestData(int.Parse(arrayRow[i]));
				// A saved goal or progress overwrites the table value; when a key is missing, the
				// table value stays.
				GetQuestCondition(currentQuest[i]);
				GetQuestValue(currentQuest[i]);
			}
		}
		else
		{
			for (int i = 0; i <currentQuest.Length; i++)
			{
				// Each draw skips ids that are already active, so the slots get different quests
				// as long as the table has enough entries.
				currentQuest[i]=GetRandomQuest();
				currentQuest[i].CalCondition();
				SaveQuestCondition(currentQuest[i]);
				SaveQuestValue(currentQuest[i]);
			}
			SaveQuestId();
		}
	}

	#endregion
	QuestData GetQuestData(int id)
	{
		for (int i = 0; i < questDatas.Length; i++)
		{
			if(questDatas[i].Id==id)
			{
				return questDatas[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Gets a random quest.
	/// </summary>
	/// <returns>The random quest.</returns>
	QuestData GetRandomQuest()
	{
		// Collects ids of table quests not already active. When none is left it logs an error and
		// returns null.
		List<int> listIndex=new List<int>();
		for (int i = 0; i < questDatas.Length; i++)
		{
			if (CheckHaveQuest(questDatas[i].Id))
			{
				listIndex.Add(questDatas[i].Id);
			}
		}
		if(listIndex.Count==0)
		{
			Debug.LogError("null quest");
			return null;
		}
		int index=UnityEngine.Random.Range(0,listIndex.Count);
		return GetQuestData(listIndex[index]);
	}
	/// <summary>
	/// Returns true when the id is in no active slot; empty slots are skipped.
	/// </summary>
	bool CheckHaveQuest(int id)
	{
		for (int i = 0; i < currentQuest.Length; i++)
		{
			if (currentQuest[i]!=null&&id==currentQuest[i].Id)
			{
				return false;
			}
		}
		return true;
	}
	void SaveQuest()
	{
	}
	/// <summary>
	/// Saves the quest identifier.
	/// </summary>
	void SaveQuestId()
	{
		string StringId=string.Empty;
		for (int i = 0; i<currentQuest.Length; i++)
		{
			StringId+=string.Format("{0},",currentQuest[i].Id);
		}
		PlayerPrefs.SetString(KeyQuestCurrent, StringId);
	}
	/// <summary>
	/// Saves the quest condition.
	/// </summary>
	/// <param name="quest">Quest.</param>
	void SaveQuestCondition(QuestData quest)
	{
		// Written with the invariant culture so that GetQuestCondition and GetQuestValue parse it
		// the same way under any device locale.
		PlayerPrefs.SetString(KeyQuestCondition+quest.Id,quest.ConditionFinal.ToString(CultureInfo.InvariantCulture));
	}
	/// <summary>
	/// Saves the quest value.
	/// </summary>
	/// <param name="quest">Quest.</param>
	void SaveQuestValue(QuestData quest)
	{
		PlayerPrefs.SetString(KeyQuestValuen+quest.Id,quest.ValueCurrent.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetString(KeyQuestEffect+quest.Id,quest.EffectFinal.ToString(CultureInfo.InvariantCulture));
	}

	void GetQuestCondition(QuestData quest)
	{
		if(PlayerPrefs.HasKey(KeyQuestCondition+quest.Id))
		{
			quest.ConditionFinal=double.Parse(PlayerPrefs.GetString(KeyQuestCondition+quest.Id), CultureInfo.InvariantCulture);
		}
	}
	void GetQuestValue(QuestData quest)
	{
		if(PlayerPrefs.HasKey(KeyQuestValuen+quest.Id))
		{
			quest.ValueCurrent=double.Parse(PlayerPrefs.GetString(KeyQuestValuen+quest.Id), CultureInfo.InvariantCulture);
		}
		if(PlayerPrefs.HasKey(KeyQuestEffect+quest.Id))
		{
			quest.EffectFinal=double.Parse(PlayerPrefs.GetString(KeyQuestEffect+quest.Id), CultureInfo.InvariantCulture);
		}
	}
	
	/// <summary>
	/// Replaces the slot whose id matches the claimed quest, saves the new quest and returns it, or
	/// returns null when no slot matches. The claimed quest is still in its slot while the draw
	/// runs, so it can't be picked again.
	/// </summary>
	public QuestData FinishQuest(QuestData _quest)
	{
		for (int i = 0; i < currentQuest.Length; i++)
		{
			QuestData quest=currentQuest[i];
			if (quest.Id==_quest.Id)
			{
				currentQuest[i]=GetRandomQuest();
				currentQuest[i].CalCondition();
				SaveQuestId();
				SaveQuestCondition(currentQuest[i]);
				SaveQuestValue(currentQuest[i]);
				
				return currentQuest[i];
			}
		}
		return null;
	}
	public void UpdateQuestValue(QUEST_TYPE TYPE,double value)
	{
		for (int i = 0; i < currentQuest.Length; i++)
		{
			QuestData quest=currentQuest[i];
			if (quest!=null&&quest.ConditionType==(int)TYPE)
			{
				// Progress is capped at the goal: with progress 8, goal 10 and value 5, it becomes
				// 10, not 13.
				quest.ValueCurrent+=value;
				if (quest.ValueCurrent>=quest.ConditionFinal)
				{
					quest.ValueCurrent=quest.ConditionFinal;

				}
				SaveQuestValue(quest);
			}
		}
		CheckQuestFinish();
	}
	public QuestData[] GetQuest()
	{
		return currentQuest;
	}

	#region IListener implementation

	public void OnEvent (EVENT_TYPE Event_Type, Component Sender, object param = null)
	{

		switch (Event_Type)
		{
		case EVENT_TYPE.RESET_GAME:
			OnReset();
			break;
		}
	}

	#endregion

	/// <summary>
	/// Every kill counts toward the general kill quest plus one of boss, rare or normal. A mob
	/// flagged both boss and rare counts as boss.
	/// </summary>
	public void KillMob(MobData data)
	{
		UpdateQuestValue(QUEST_TYPE.Kill_xxxx_Mobs,1);
		if (data.IsBoss)
		{
			UpdateQuestValue(QUEST_TYPE.Kill_xxxx_Mob_Boss,1);
		}
		else if (data.IsRare)
		{
			UpdateQuestValue(QUEST_TYPE.Kill_xxxx_Mob_Rare,1);
		}
		else 
		{
			UpdateQuestValue(QUEST_TYPE.Kill_xxxx_Mob_Normal,1);
		}
	}
	void OnReset()
	{
		for (int i = 0; i <currentQuest.Length; i++)
		{
			currentQuest[i]=GetRandomQuest();
			currentQuest[i].CalCondition();
			SaveQuestCondition(currentQuest[i]);
			SaveQuestValue(currentQuest[i]);
		}
		SaveQuestId();
	}
	string KeyQuestCurrent="QuestId";
	string KeyQuestValuen="QuestValue";
	string KeyQuestCondition="QuestCondition";
	string KeyQuestEffect="QuestEffect";

}
