using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a pointer click on this object into the OnClick event.
/// </summary>
public class MyButtonEvent : MonoBehaviour, IPointerClickHandler
{
    public delegate void MyButtonEventClick();
    public event MyButtonEventClick OnClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick();
        }
        else
        {
            Debug.LogError("null my button event");
        }
    }
}
