/*
 * Serializable login type enum; Visitor is its only value.
 */
using UnityEngine;

[System.Serializable]
public enum BranchLoginType
{
    Visitor,
}
