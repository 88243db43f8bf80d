/*
 * Opens the quest popup on click and stays hidden until a given tutorial has been finished. It
 * also switches its highlight object on or off from the quest-finished flag that QuestManager
 * posts.
 */
using UnityEngine;

public class QuestButton : MonoBehaviour, IListener
{
	public MyButtonEvent bt;
	public GameObject animation;
	// Use this for initialization
	void Awake()
	{
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_FINISH_QUEST, this);
	}
	void Start ()
	{
		bt.OnClick+=new MyButtonEvent.MyButtonEventClick(Bt_OnClick);
		if (!PlayerPrefs.HasKey(string.Format("{0}{1}",Common.KeyTutorial,(int)TUTORIAL_TYPE.HELPER_UPGRADE_POS)))
		{
			EventManager.Instance.AddListener(EVENT_TYPE.FINISH_TUTORIAL, this);
			this.gameObject.SetActive(false);
		}	
	}

	private void Bt_OnClick ()
	{
		UiManager.Instance.ShowPopupQuest();
	}

	#region IListener implementation

	public void OnEvent (EVENT_TYPE Event_Type, Component Sender, object param = null)
	{
		if (Event_Type== EVENT_TYPE.FINISH_TUTORIAL && (int)param==(int)TUTORIAL_TYPE.HELPER_UPGRADE_POS)
		{
			this.gameObject.SetActive(true);
		}
		if (Event_Type==EVENT_TYPE.UPDATE_FINISH_QUEST)
		{
			animation.SetActive((bool)param);
		}
	}

	#endregion
}
