/*
 * Ping status states: idle, active, started and done.
 */
using UnityEngine;

public enum GameControlPingStatus
{
    Idle,
    Active,
    Start,
    Done
}
