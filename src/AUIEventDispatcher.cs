/*
 * Keeps one multicast delegate per event type and calls it when an event of that type is
 * dispatched. A type with no listeners is not stored, so dispatching it does nothing.
 */
using System.Collections;
using System.Collections.Generic;

public class AUIEventDispatcher : IAUIEventDispatcher
{
    private IDictionary<int, AUIEvent.AUIEventListener> m_listeners;

    public AUIEventDispatcher()
    {
        m_listeners = new Dictionary<int, AUIEvent.AUIEventListener>();
    }

    public void dispatchEvent(AUIEvent auiEvent)
    {
        AUIEvent.AUIEventListener listener = _getEventListener(auiEvent.eventType);
        if (listener != null)
        {
            listener(auiEvent);
        }
    }

    /// <summary>
    /// Combines the new listener with any existing one, so adding the same method twice makes it
    /// run twice per event.
    /// </summary>
    public void addEventListener(int eventType, AUIEvent.AUIEventListener eventListener)
    {
        AUIEvent.AUIEventListener existListener = _getEventListener(eventType);
        if (existListener != null)
        {
            existListener += eventListener;
            m_listeners[eventType] = existListener;
        }
        else
        {
            m_listeners.Add(eventType, eventListener);
        }
    }

    /// <summary>
    /// Removes one occurrence of the listener and drops the key once the delegate becomes empty.
    /// Removing a listener that was never added leaves the entry unchanged.
    /// </summary>
    public void removeEventListener(int eventType, AUIEvent.AUIEventListener eventListener)
    {
        AUIEvent.AUIEventListener existListener = _getEventListener(eventType);
        if (existListener != null)
        {
            existListener -= eventListener;
            if (existListener == null)
            {
                m_listeners.Remove(eventType);
            }
            else
            {
                m_listeners[eventType] = existListener;
            }
        }
    }

    private AUIEvent.AUIEventListener _getEventListener(int eventType)
    {
        AUIEvent.AUIEventListener result;
        if (m_listeners.TryGetValue(eventType, out result))
        {
            return result;
        }
        return null;
    }
}
