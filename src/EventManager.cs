using System.Collections.Generic;

/// <summary>
/// Named events with one object parameter. A handler may remove itself while the event is being
/// dispatched.
/// </summary>
public class EventManager
{
    private static EventManager _instance;

    public static EventManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EventManager();
            }
            return _instance;
        }
    }

    private Dictionary<string, List<System.Action<object>>> listeners = new Dictionary<string, List<System.Action<object>>>();

    public void AddEventListener(string _name, System.Action<object> _handler)
    {
        if (!listeners.ContainsKey(_name))
        {
            listeners.Add(_name, new List<System.Action<object>>());
        }
        listeners[_name].Add(_handler);
    }

    public void RemoveEventListener(string _name, System.Action<object> _handler)
    {
        if (listeners.ContainsKey(_name))
        {
            listeners[_name].Remove(_handler);
        }
    }

    public void DispatchEvent(string _name, object _param)
    {
        if (listeners.ContainsKey(_name))
        {
            // A copy, so that a handler that removes itself does not break the loop.
            foreach (System.Action<object> handler in listeners[_name].ToArray())
            {
                handler(_param);
            }
        }
    }
}
