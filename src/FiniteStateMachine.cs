/*
 * Runs an enum-driven state machine whose per-state start, update and end methods are found by
 * reflection on first entry and then cached. Assigning currentState runs the old state's end hook
 * and then the new state's start hook, and Update calls the current update hook each frame.
 * Assignments made while a hook is running wait in _nextState and apply once that hook returns.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class FiniteStateMachine<EnumType> : MonoBehaviour
{
    // Member Variables
    private Dictionary<EnumType, StateData> _cachedStates = new Dictionary<EnumType, StateData>();
    private StateData _currentStateData;
    private bool _isInStateCallInternal = false;
    private bool _needsStateChange = false;
    private EnumType _nextState;

    public class StateData
    {
		public Func<IEnumerator> StartState;
		public Action UpdateState;
		public Func<IEnumerator> EndState;
    }

    private EnumType _currentState;
    public EnumType currentState
    {
        get { return _currentState; }
        set
        {
            // Setting the same state again does nothing, except before any state data exists:
            // _currentState starts as default(EnumType), so assigning that first value still
            // enters it.
            if (_currentState == null || !_currentState.Equals(value) || _currentStateData == null)
            {
                if (_isInStateCall)
                {
                    // Only the latest deferred value is kept; two assignments during one hook
                    // leave just the second.
                    _needsStateChange = true;
                    _nextState = value;
                }
                else
                {
                    _lastState = _currentState;
                    _currentState = value;
                    TransitionState();
                }
            }
        }
    }

    private EnumType _lastState;
    public EnumType lastState
    {
        get { return _lastState; }
    }

    private bool _isInStateCall
    {
        get { return _isInStateCallInternal; }
        set
        {
            if (_isInStateCallInternal != value)
            {
                _isInStateCallInternal = value;
                if (_isInStateCallInternal == false && _needsStateChange == true)
                {
                    _needsStateChange = false;
                    currentState = _nextState;
                }
            }
        }
    }

    // Default Methods
    private static void DoNothing() { }
	private static IEnumerator DoNothingCoroutine() { yield break; }
	private static IEnumerator DoActionCoroutine(Action a) { a(); yield break; }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (_currentStateData != null)
        {
            // Wrapping the call lets the update hook assign currentState without ending its own
            // state mid-call; the change applies right after it returns.
            _isInStateCall = true;
            _currentStateData.UpdateState();
            _isInStateCall = false;
        }
    }

    private void TransitionState()
    {
        // End Current State
        if (_currentStateData != null && _currentStateData.EndState != null)
        {
            _isInStateCall = true;
            StartCoroutine(_currentStateData.EndState());
            _isInStateCall = false;
        }

        // Check for State End
        if (_currentState == null)
        {
            _currentStateData = null;
            return;
        }

        // Start New State
        if (!_cachedStates.TryGetValue(_currentState, out _currentStateData))
        {
            // States are registered lazily against this machine, so the subclass's methods for a
            // state are looked up the first time that state is entered.
            RegisterState(_currentState, this);
            _currentStateData = _cachedStates[_currentState];
        }

        _isInStateCall = true;
        // StartCoroutine runs the coroutine synchronously up to its first yield, so only that
        // first part is covered by the flag; code after a yield changes state immediately.
        StartCoroutine(_currentStateData.StartState());
        _isInStateCall = false;
    }
    
    // Register New State Reflectively
    public void RegisterState(EnumType stateVal, System.Object stateObj)
    {
        // Get and initialize state data
        StateData stateData;
        if (!_cachedStates.TryGetValue(stateVal, out stateData))
        {
            stateData = new StateData();
            _cachedStates[stateVal] = stateData;
        }

        // Get Methods
        stateData.StartState = ConfigureDelegate<Func<IEnumerator>>(stateObj, stateVal, "Start", DoNothingCoroutine);
        stateData.UpdateState = ConfigureDelegate<Action>(stateObj, stateVal, "Update", DoNothing);
        stateData.EndState = ConfigureDelegate<Func<IEnumerator>>(stateObj, stateVal, "End", DoNothingCoroutine);
    }

	// Cast the correct type to a delegate method generically
	private T ConfigureDelegate<T>(System.Object stateObj, EnumType stateVal, string methodRoot, T Default) where T : class
	{
        // Determine the correct method
        BindingFlags methodBinding = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
        // On the machine itself, a state X maps to X_Start, X_Update and X_End; on any other
        // object the names are StartState, UpdateState and EndState.
        string methodName = (stateObj == this) ? stateVal.ToString() + "_" + methodRoot : methodRoot + "State";
        MethodInfo method = stateObj.GetType().GetMethod(methodName, methodBinding);

        // Create delegate for the correct method
		if(method != null)
        {
			// If the method does not return an enumerator, it needs a wrapper
			if(typeof(T) == typeof(Func<IEnumerator>) && method.ReturnType != typeof(IEnumerator))
			{
				// A void Start or End method is wrapped in a coroutine that calls it once on its
				// first step; methods must take no parameters, or Delegate.CreateDelegate throws.
				Action action = Delegate.CreateDelegate(typeof(Action), stateObj, method) as Action;
				Func<IEnumerator> wrapper = () => DoActionCoroutine(action);
				return wrapper as T;
			}
			else
			{
				return Delegate.CreateDelegate(typeof(T), stateObj, method) as T;
			}
		}
		else
		{
			// A missing method gets the no-op default, so a state may define only the hooks it
			// needs.
			return Default;
		}
	}
}
