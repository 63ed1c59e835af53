/*
 * Type-keyed message bus. QuickCall<T> keeps a static list of Action<T> handlers per message type,
 * and Invoke calls each registered handler with the message. Listeners must be removed explicitly,
 * because the list holds the handler and its target for as long as it is registered.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;



public class Listener
{
    public readonly Type MessageType;
    public readonly Delegate Handler;
    public readonly object Instance;


    public Listener(Delegate handler, Type messageType, object instance)
    {
        Handler = handler;
        MessageType = messageType;
        Instance = instance;
    }
}

public static class QuickCall<T>
{
    /// <summary>
    /// Being static in a generic class, each message type T gets its own separate list.
    /// </summary>
    private static readonly List<Listener> listners = new List<Listener>();

    public static void RegisterListener(Action<T> listener)
    {
        lock (listners)
        {
            // Every listener stored here is tagged typeof(T), so the IsMatch filter in Invoke
            // keeps all entries.
            listners.Add(new Listener(listener, typeof(T), listener.Target));

        }
    }
    public static void Invoke(T message)
    {
        // Copying to an array lets handlers register or remove listeners during dispatch without
        // disturbing this loop.
        Listener[] targetlisteners = listners.Where(o => IsMatch(o.MessageType, typeof(T))).ToArray();

        for (int i = 0; i < targetlisteners.Length; i++)
        {
            Invoke(targetlisteners[i].Handler, message);
        }

    }

    public static void RemoveListner(Action<T> listener)
    {
        lock (listners)
        {
            // Delegate equality compares target and method, so passing the same method group again
            // removes every matching registration.
            listners.RemoveAll(o => o.Handler as Action<T> == listener);

        }
    }

    public static void RemoveAllListners()
    {
        lock (listners)
        {
            listners.Clear();

        }
    }

    private static void Invoke(Delegate handler, object message)
    {
        // DynamicInvoke calls through reflection and wraps any exception thrown by the handler in
        // a TargetInvocationException.
        handler.DynamicInvoke(message);
    }

    private static bool IsMatch(Type subscriptionType, Type messagetype)
    {
        return subscriptionType == messagetype;
    }

    public static int GetTotalAmountOfListners()
    {
        return listners.Count;
    }
}
