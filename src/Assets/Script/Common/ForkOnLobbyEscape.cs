/*
 * Serializable choices for what the lobby does when escape is pressed.
 */
using UnityEngine;

[System.Serializable]
public enum ForkOnLobbyEscape
{
    Normal,
    DoNothing,
    CallSdkQuit,
}
