/*
 * AddListener combines each new listener onto the delegate already stored for that id; a missing
 * entry counts as null, and null plus a delegate is that delegate. SendEvent then calls them in
 * the order they were added and ignores an id that has none.
 */
using System.Collections.Generic;

/// <summary>
/// A send reaches every listener of that id, with its arguments.
/// </summary>
public class EventManager
{
    public enum EventID
    {
        RealmClearTimeOver,
        RealmUIClose,
        UpdateVioletAmountWindow,
    }

    public static readonly EventManager instance = new EventManager();

    private readonly Dictionary<EventID, System.Action<object[]>> m_listeners = new Dictionary<EventID, System.Action<object[]>>();

    public void AddListener(EventID p_id, System.Action<object[]> p_listener)
    {
        m_listeners.TryGetValue(p_id, out System.Action<object[]> listeners);
        // Adding the same listener twice makes it run twice per send.
        m_listeners[p_id] = listeners + p_listener;
    }

    public void SendEvent(EventID p_id, params object[] p_args)
    {
        if (m_listeners.TryGetValue(p_id, out System.Action<object[]> listeners))
        {
            listeners(p_args);
        }
    }
}
