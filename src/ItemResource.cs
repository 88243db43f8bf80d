/*
 * Shows one resource's amount, chosen by Id, as text. It caches the resource from ResourceManager
 * at Start, and on each UPDATE_RESOURCE event whose payload has the same Id it redraws the label
 * from that cached object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ItemResource : MonoBehaviour, IListener
{
	public Text m_LbValue;
	public int Id;
	ResourceData res;
	// Use this for initialization
	void Start()
	{
		GetResourceData();
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESOURCE,this);
	}
	#region IListener implementation
	public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
	{
		switch (Event_Type)
		{
			case EVENT_TYPE.UPDATE_RESOURCE:
				ResourceData data = (ResourceData)Pram;
				if (data.Id == Id)
				{
					m_LbValue.text=Carry.Convert(res.ValueCurrent);
				}
			break;
		}
	}
	#endregion
	void GetResourceData()
	{
		res=ResourceManager.Instance.GetResource(Id);
		m_LbValue.text=Carry.Convert(res.ValueCurrent);
	}

}
