/*
 * Formation group spec: candidate fish ids, range and array layout, fish count and spacing.
 */
using UnityEngine;

[System.Serializable]
public struct FishFormationGroup
{
    public string[] fishIdList;
    public FishFormationGroupRangeType rangeType;
    public FishFormationGroupArrayType arrayType;
    public int fishCount;
    public float fishDistance;
}
