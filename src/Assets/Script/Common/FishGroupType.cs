/*
 * Line, square or circle layouts for a group of fish.
 */
using UnityEngine;

public enum FishGroupType
{
    Line,
    Square,
    Circle
}
