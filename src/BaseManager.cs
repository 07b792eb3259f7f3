/*
 * Tracks a manager's initialization through four stages, INVALID, PROCESSING, PENDING_COMPLETE and
 * COMPLETE. BeginInitialization, ReadyToComplete and CompleteInitialization advance it one stage
 * at a time, in that order. Each transition logs an error when it is called from the wrong stage,
 * but it still moves to the new stage. ValidateDependency lets one manager check that another has
 * reached COMPLETE before relying on it.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class BaseManager : MonoBehaviour
{
    public static string StateId = "a8ff18cf";

    enum State {
        INVALID,
        PROCESSING,
        PENDING_COMPLETE,
        COMPLETE,
    }

    /// <summary>
    /// Starts at INVALID, the enum's default value, until BeginInitialization runs.
    /// </summary>
    State _state;

    public bool IsProcessing() {
        // INVALID also counts as processing, so a manager that has not begun yet still reports
        // itself as busy.
        return _state == State.INVALID || _state == State.PROCESSING;
    }

    public bool IsPendingComplete() {
        return _state == State.PENDING_COMPLETE;
    }

    public bool IsComplete() {
        return _state == State.COMPLETE;
    }

    public virtual void BeginInitialization() {
        if (_state != State.INVALID) {
            Debug.LogError("Malformed BaseManager: should only transition to PROCESSING from INVALID, not " + _state);
        }
        _state = State.PROCESSING;
    }

    public void ReadyToComplete() {
        if (_state != State.PROCESSING) {
            Debug.LogError("Malformed BaseManager: should only transition to PENDING_COMPLETE from PROCESSING, not " + _state);
        }
        _state = State.PENDING_COMPLETE;
    }

    public virtual void CompleteInitialization() {
        if (_state != State.PENDING_COMPLETE) {
            Debug.LogError("Malformed BaseManager: should only transition to COMPLETE from PENDING_COMPLETE, not " + _state);
        }
        _state = State.COMPLETE;
    }

    /// <summary>
    /// Logs an error and pauses the editor player through Debug.Break when the dependency is null
    /// or has not reached COMPLETE; it returns normally either way.
    /// </summary>
    public void ValidateDependency(BaseManager dependency) {
        if (dependency == null) {
            Debug.LogError("Failed dependency test: dependency is null!");
            Debug.Break();
        }
        else if (!dependency.IsComplete()) {
            Debug.LogError("Failed dependency test: dependency is incomplete!");
            Debug.Break();
        }
    }
}
