/*
 * Ways the fish within a formation group can be arranged.
 */
using UnityEngine;

public enum FishFormationGroupArrayType
{
    Single,
    Alternate,
    Ordered,
    CenterAlternate,
}
