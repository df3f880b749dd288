/*
 * PVP game kinds: PK or PVPGrand.
 */
using UnityEngine;

public enum PVPGameType
{
    PK,
    PVPGrand,
}
