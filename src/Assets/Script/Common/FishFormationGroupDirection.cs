/*
 * The four directions a fish formation group can move toward.
 */
using UnityEngine;

public enum FishFormationGroupDirection
{
    ToTop,
    ToBottom,
    ToLeft,
    ToRight
}
