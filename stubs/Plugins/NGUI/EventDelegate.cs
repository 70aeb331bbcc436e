// Replaces NGUI for this game: EventDelegate, a callback kept in the lists of buttons, toggles, inputs and tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Serializable as in Unity: a clone keeps the target (mapped into the clone) and method name, not a delegate.
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCallback;

    public bool oneShot;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        mCallback = call;
        MonoBehaviour mb = call != null ? call.Target as MonoBehaviour : null;
        if (mb != null && call.Method.GetParameters().Length == 0)
        {
            mTarget = mb;
            mMethodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target { get { return mTarget; } }

    public string methodName { get { return mMethodName; } }

    public bool isValid
    {
        get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    // Runs the callback, or the named method of the target (public or not, zero arguments).
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
        if (method == null)
        {
            Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
            return false;
        }
        method.Invoke(mTarget, null);
        return true;
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            // Only methods with no parameters are found, so a named method that takes arguments
            // logs an error and does nothing. NGUI also calls methods with parameters stored on
            // the delegate.
            MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            if (m != null) return m;
        }
        return null;
    }

    bool SameAs(Callback call)
    {
        return mCallback != null && mCallback.Equals(call);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // Runs over a copy, so delegates added by a callback wait for the next call; NGUI walks
        // the live list by index and runs them in the same pass. One-shot entries leave the list
        // before running here, while NGUI removes them after.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            if (del.oneShot) list.Remove(del);
            del.Execute();
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.SameAs(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null) return;
        if (!list.Contains(ev)) list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].SameAs(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        return list != null && list.Remove(ev);
    }
}
