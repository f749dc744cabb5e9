/*
 * Global event hub keyed by event name. Listeners of one event share one signature (no argument,
 * one or two typed arguments) and run in the order they were added. Broadcasting an event that
 * nobody listens to does nothing. A broadcast calls the listeners that were registered when it
 * started, so a listener may remove itself (or add others) while its event is being broadcast.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A Messenger listener with no arguments.
/// </summary>
public delegate void Callback();

/// <summary>
/// A Messenger listener with one argument.
/// </summary>
public delegate void Callback<T>(T arg1);

/// <summary>
/// A Messenger listener with two arguments.
/// </summary>
public delegate void Callback<T, U>(T arg1, U arg2);

/// <summary>
/// Sends named events to the listeners added for them. MessengerHelper calls Cleanup whenever a
/// level loads, so listeners added in one scene do not outlive it.
/// </summary>
public static class Messenger
{
    #region Fields

    private static readonly Dictionary<string, Delegate> _eventTable = new Dictionary<string, Delegate>();

    #endregion Fields

    #region AddListener

    public static void AddListener(string eventType, Callback handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T>(string eventType, Callback<T> handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
    {
        Add(eventType, handler);
    }

    #endregion AddListener

    #region RemoveListener

    /// <summary>
    /// Removes the handler once (the last time it was added); an unknown handler is ignored.
    /// </summary>
    public static void RemoveListener(string eventType, Callback handler)
    {
        Delegate listeners;
        if (!_eventTable.TryGetValue(eventType, out listeners))
            return;

        listeners = Delegate.Remove(listeners, handler);
        if (listeners == null)
            _eventTable.Remove(eventType);
        else
            _eventTable[eventType] = listeners;
    }

    #endregion RemoveListener

    #region Broadcast

    public static void Broadcast(string eventType)
    {
        Callback callback = GetListeners<Callback>(eventType);
        if (callback != null)
            callback();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        Callback<T> callback = GetListeners<Callback<T>>(eventType);
        if (callback != null)
            callback(arg1);
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        Callback<T, U> callback = GetListeners<Callback<T, U>>(eventType);
        if (callback != null)
            callback(arg1, arg2);
    }

    #endregion Broadcast

    /// <summary>
    /// Removes every listener of every event.
    /// </summary>
    public static void Cleanup()
    {
        _eventTable.Clear();
    }

    #region Private Methods

    private static void Add(string eventType, Delegate handler)
    {
        Delegate listeners;
        _eventTable.TryGetValue(eventType, out listeners);
        _eventTable[eventType] = Delegate.Combine(listeners, handler);
    }

    /// <summary>
    /// Null when nobody listens.
    /// </summary>
    private static T GetListeners<T>(string eventType) where T : Delegate
    {
        Delegate listeners;
        _eventTable.TryGetValue(eventType, out listeners);
        return listeners as T;
    }

    #endregion Private Methods
}
