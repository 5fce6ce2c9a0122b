/*
 * Provides a process-wide publish/subscribe hub. EventService keeps one lazily created instance
 * per event class, and publishers and subscribers reach the same instance through GetEvent<T>.
 * Each event keeps its own handler list, created on the first Subscribe, and Publish calls the
 * handlers in subscription order.
 */
using System;
using System.Collections.Generic;

public abstract class EventBase
{
    private List<Action> _actions;
    public void Publish()
    {
        if(_actions == null)
        {
            return;
        }

        // The loop runs over a copy, so a handler may subscribe or unsubscribe while it runs; the
        // change holds from the next Publish.
        foreach(var action in _actions.ToArray())
        {
            action();
        }
    }

    public void Subscribe(Action action)
    {
        if(_actions == null)
        {
            _actions = new List<Action>();
        }

        // Delegates compare by target and method, so the same handler subscribed twice still runs
        // once per Publish.
        if(!_actions.Contains(action))
        {
            _actions.Add(action);
        }
    }

    public void Unsubscribe(Action action)
    {
        if(_actions == null)
        {
            return;
        }

        if(_actions.Contains(action))
        {
            _actions.Remove(action);
        }
    }

	public void Clear()
	{
		if(_actions == null)
		{
			return;
		}

		_actions.Clear();
	}
}

public abstract class EventBaseArg<T> : EventBase
{
	/// <summary>
	/// This is a separate list from the base class's. Publish(payload) runs only Action&lt;T&gt;
	/// handlers, and the parameterless Publish runs only Action handlers.
	/// </summary>
	private List<Action<T>> _actions;
	public void Publish(T payload) {
		if(_actions == null)
		{
			return;
		}
		
		foreach(var action in _actions.ToArray())
		{
			action(payload);
		}
	}
	
	public void Subscribe(Action<T> action) {
		if(_actions == null)
		{
			_actions = new List<Action<T>>();
		}
		
		if(!_actions.Contains(action))
		{
			_actions.Add(action);
		}
	}
	
	public void Unsubscribe(Action<T> action) {
		if(_actions == null)
		{
			return;
		}
		
		if(_actions.Contains(action))
		{
			_actions.Remove(action);
		}
	}
	
	public new void Clear()
    {
        if(_actions == null)
        {
            base.Clear();
            return;
        }

        _actions.Clear();
		base.Clear();
    }
}

public class EventService
{
    private EventService() { }

    private readonly Dictionary<Type, EventBase> _eventBases = new Dictionary<Type, EventBase>();
    /// <summary>
    /// Created with the class and paired with the private constructor, so there is exactly one hub.
    /// </summary>
    private static readonly EventService _instance = new EventService();

    public static EventService Instance { 
        get 
        {
            return _instance;
        }
    }

    public T GetEvent<T>() where T : EventBase
	{
		Type t = typeof(T);
		if(!_eventBases.ContainsKey(t))
		{
			// The first request for a type creates it, which needs a public parameterless
			// constructor.
			T e = Activator.CreateInstance<T>();
			_eventBases.Add(t, e);
		}

		return (T)_eventBases[t];
	}

    public void ClearAll()
    {
        foreach(var e in _eventBases.Values)
        {
            e.Clear();
        }        
        // Later GetEvent calls create fresh instances with no handlers.
        _eventBases.Clear();
    }
}
