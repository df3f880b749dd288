using UnityEngine;
using System;

/// <summary>
/// 遊戲控制 On EvroTixPK
/// </summary>
public class GameControlOnPK : MonoBehaviour {
    public GameControl GC;
    /// <summary>
    /// Start and Update have empty bodies, so this component runs no per-frame logic.
    /// </summary>
    void Start () {
	
	}
	
	void Update () {
	}
}
