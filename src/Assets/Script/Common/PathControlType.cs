/*
 * Which game mode a path controller serves, including a test mode.
 */
using UnityEngine;

public enum PathControlType
{
    NormalGame,
    PKGame,
    TestIssue,
}
