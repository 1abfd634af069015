/*
 * Runs an enum-keyed state machine for an owner object. At construction it finds the owner's
 * Begin_, Update_ and End_ methods named after each enum member by reflection. SetState runs the
 * old state's End_ and then the new state's Begin_, and the owner must call Update itself to run
 * the current state's Update_. Handler arrays are indexed by the enum's integer value, so members
 * must be numbered from 0 upward without gaps.
 */
using UnityEngine;
using System;
using System.Reflection;

public class StateMachine<T> where T : struct, IConvertible 
{
    public StateMachine(object owner)
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("T must be an enumerated type");
        }
        stateClass = owner;
        CreateDelegate();
    }

    ~StateMachine()
    {
        for (int eState = 0; eState < StartState.Length; eState++)
        {
            StartState[eState] = null;
            UpdateState[eState] = null;
            EndState[eState] = null;
        }
    }

    public void SetState(T state, bool forceUpdate = false)
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("T must be an enumerated type");
        }
        int EnumState = (int)(object)state;
        // Requests for the current or pending state are ignored once initialized. Because newState
        // is set before End_ runs, an End_ handler asking for the same target returns here instead
        // of re-entering.
        if (((int)(object)currentState == EnumState) || ((int)(object)newState == EnumState))
        {
            if (isInitialized)
            {
                return;
            }
        }
        int EnumPrevState = (int)(object)currentState;
        newState = state;
        // The first SetState skips End_, since currentState then holds only the enum's default
        // value and not a state that was entered.
        if ((EndState[EnumPrevState] != null) && isInitialized)
        {
            EndState[EnumPrevState]();
        }
        isInitialized = true;
        oldState = currentState;
        currentState = state;
        if (StartState[EnumState] != null)
        {
            StartState[EnumState]();
        }
        if (forceUpdate == true && UpdateState[EnumState] != null)
        {
            UpdateState[EnumState]();
        }
    }
    void CreateDelegate()
    {
        string[] enumNames = Enum.GetNames(typeof(T));
        Array.Resize(ref StartState, enumNames.Length);
        Array.Resize(ref UpdateState, enumNames.Length);
        Array.Resize(ref EndState, enumNames.Length);

        for (int eIndex = 0; eIndex < enumNames.Length; eIndex++)
        {
            StartState[eIndex] = ConfigureDelegate("Begin_" + enumNames[eIndex]);
            UpdateState[eIndex] = ConfigureDelegate("Update_" + enumNames[eIndex]);
            EndState[eIndex] = ConfigureDelegate("End_" + enumNames[eIndex]);
        }
    }

    /// <summary>
    /// Returns null when the owner has no method of that name, so absent handlers are skipped. A
    /// method that is found must take no parameters and return void to bind as an Action.
    /// </summary>
    Action ConfigureDelegate(string functionName)
    {
        Type tClass = stateClass.GetType();
        MethodInfo tInfo = tClass.GetMethod(functionName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod);

        if (tInfo != null)
        {
            return (Action)Delegate.CreateDelegate(typeof(Action), stateClass, functionName);
        }
        return null;
    }

    public T oldState { get; private set; }
    public T currentState { get; private set; }
    public T newState { get; private set; }

    private Action[] StartState;
    private Action[] UpdateState;
    private Action[] EndState;

    private object stateClass;
    private bool isInitialized = false;

    public void Update()
    {
        int enumState = (int)(object)currentState;

        if (UpdateState[enumState] != null)
        {
            UpdateState[enumState]();
        }
    }
}
