/*
 * Progress of entering PVP: not going, on the way, already in.
 */
using UnityEngine;

public enum GoToPvpStatus
{
    NotGoingPVP,
    OnGotoPVP,
    AlreadyInPVP
}
