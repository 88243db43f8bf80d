/*
 * Fills each quest row with the active quest at the same index.
 */
using UnityEngine;

public class QuestUI : MonoBehaviour {
	public QuestItem[] items;
	// Use this for initialization
	void Start () {
		QuestData[] datas=QuestManager.Instance.GetQuest();
		for (int i = 0; i < items.Length; i++)
		{
			items[i].SetData(datas[i]);
		}
	}

}
