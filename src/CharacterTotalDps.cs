/*
 * Keeps a text field showing the total DPS in short form. It is set once on Start and redrawn on
 * each UPDATE_CHAR_DATA event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterTotalDps : MonoBehaviour,IListener
{
    public Text Dps;

	// Use this for initialization
	void Start ()
    {

        Dps.text = Carry.Convert(CharacterManager.Instance.DpsTotal);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_CHAR_DATA, this);
    }

    /// <summary>
    /// Any other event type is ignored.
    /// </summary>
    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_CHAR_DATA:
                Dps.text = Carry.Convert(CharacterManager.Instance.DpsTotal);
                break;
            default:
                break;
        }

    }
}
