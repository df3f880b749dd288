/*
 * Shapes a fish formation group's range can take, including Cruise.
 */
using UnityEngine;

public enum FishFormationGroupRangeType
{
    SingleLine,
    Circle,
    Cube,
    Cruise,
}
