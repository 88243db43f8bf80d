using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passes events to the listeners registered for each event type.
/// </summary>
public class EventManager : MonoBehaviour
{
    public static EventManager Instance { get { return instance; } set { } }
    static EventManager instance = null;

    Dictionary<EVENT_TYPE, List<IListener>> listeners = new Dictionary<EVENT_TYPE, List<IListener>>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// A listener already registered for this type is not added twice.
    /// </summary>
    public void AddListener(EVENT_TYPE type, IListener listener)
    {
        List<IListener> lst;
        if (!listeners.TryGetValue(type, out lst))
        {
            lst = new List<IListener>();
            listeners.Add(type, lst);
        }
        if (!lst.Contains(listener))
        {
            lst.Add(listener);
        }
    }

    /// <summary>
    /// Calls every live listener of this type. A copy is walked, because a listener may add
    /// listeners while it is called; destroyed listeners are dropped afterwards.
    /// </summary>
    public void PostNotification(EVENT_TYPE type, Component sender, object param = null)
    {
        List<IListener> lst;
        if (!listeners.TryGetValue(type, out lst))
        {
            return;
        }
        IListener[] copy = lst.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            if (!IsDestroyed(copy[i]))
            {
                copy[i].OnEvent(type, sender, param);
            }
        }
        lst.RemoveAll(IsDestroyed);
    }

    static bool IsDestroyed(IListener listener)
    {
        if (listener == null)
        {
            return true;
        }
        // A destroyed Unity object still exists as a C# object but compares equal to null.
        Object obj = listener as Object;
        return !ReferenceEquals(obj, null) && obj == null;
    }
}
