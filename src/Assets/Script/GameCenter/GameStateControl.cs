/*
 * Registry of named GameState objects that forwards execute, exit and reset calls to the state
 * registered under an id. Calls with an id that has no registered state do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStateControl {
    private Dictionary<string, GameState> GameStateList;

    /// <summary>
    /// Must run before AddState, which needs the dictionary to exist.
    /// </summary>
    public void Init(){
        GameStateList = new Dictionary<string, GameState>();
    }

    public void ExecuteState(string id, params object[] list){
        GameState state = getGameState(id);
        if (state != null)
        {
            state.OnExecuteState();
        }
    }

    public void ExecuteStateExit(string id, params object[] list) {
        GameState state = getGameState(id);
        if (state != null) {
            state.OnExecuteStateExit();
        }
    }


    public void ResetState(string id)
    {
        GameState state = getGameState(id);
        if (state != null)
        {
            state.OnResetState();
        }
    }

    /// <summary>
    /// A duplicate id throws, as Dictionary.Add does.
    /// </summary>
    public void AddState(string id, GameState state) {
        GameStateList.Add(id, state);
    }

    /// <summary>
    /// Scans every entry instead of doing a key lookup. Because keys are unique, the result is the
    /// same: the matching state, or null when none matches.
    /// </summary>
    private GameState getGameState(string id) {
        GameState back = null;
        foreach (KeyValuePair<string, GameState> kv in GameStateList) {
            if (kv.Key == id) {
                back = kv.Value;
            }
        }
        return back;
    }
}
