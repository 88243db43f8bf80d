using UnityEngine;

/// <summary>
/// Implemented by anything that receives events from EventManager.
/// </summary>
public interface IListener
{
    void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Param = null);
}
