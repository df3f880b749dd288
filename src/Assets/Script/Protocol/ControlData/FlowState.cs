/*
 * Runs a three-phase state one step per OnExecuteState call: the first call runs the enter action,
 * later calls run update until the optional isDone check returns true, then one more call runs
 * exit and returns to Enter. Reset goes back to Enter without running exit.
 */
using System;

public class FlowState
{
    private StateInState InternalState = StateInState.Enter;

    private Action _enter;
    private Action _update;
    private Action _exit;

    private Func<bool> _isDone;

    public FlowState(Action onEnter, Func<bool> isDone = null, Action onUpdate = null, Action onExit = null)
	{
        _isDone = isDone;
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
            // When isDone is set, the call that finds it true only moves to Exit; neither update
            // nor exit runs on that call, so exit runs on the next call.
            case StateInState.Update:
                if (_isDone != null)
                {
                    if (_isDone())
                    {
                        setState(StateInState.Exit);
                    }
                    else if (_update != null)
                    {
                        _update();
                    }
                    
                }
                else if (_update != null)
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

    public void Reset()
    {
        setState(StateInState.Enter);
    }
}
