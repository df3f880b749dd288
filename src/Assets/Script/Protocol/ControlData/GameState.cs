/*
 * Three-phase state driven by repeated OnExecuteState calls: the first call runs enter, and each
 * later call runs update, with no condition that leaves Update by itself.
 */
using UnityEngine;
public class GameState
{
    private StateInState InternalState = StateInState.Enter;

    private StateOnStatusDelegate _enter;
    private StateOnStatusDelegate _update;
    private StateOnStatusDelegate _exit;


    public GameState()
    {

    }

    public GameState(StateOnStatusDelegate onEnter, StateOnStatusDelegate onUpdate = null, StateOnStatusDelegate onExit = null)
    {
        _enter = onEnter;
        _update = onUpdate;
        _exit = onExit;
    }

    public void OnExecuteState()
    {
        switch (InternalState)
        {
            case StateInState.Enter:
                if (_enter != null)
                {
                    _enter();
                }
                setState(StateInState.Update);
                break;
            case StateInState.Update:
                if (_update != null)
                {
                    _update();
                }
                break;
            case StateInState.Exit:
                if (_exit != null)
                {
                    _exit();
                }
                setState(StateInState.Enter);
                break;
            default:
                break;
        }
    }

    private void setState(StateInState state)
    {
        InternalState = state;
    }

    /// <summary>
    /// Goes back to Enter without running the exit action.
    /// </summary>
    public void OnResetState()
    {
        InternalState = StateInState.Enter;
    }

    /// <summary>
    /// Sets Exit and runs it in the same call, so exit runs even if enter never ran, and the next
    /// OnExecuteState starts again with enter.
    /// </summary>
    public void OnExecuteStateExit()
    {
        setState(StateInState.Exit);
        OnExecuteState();
    }
}
