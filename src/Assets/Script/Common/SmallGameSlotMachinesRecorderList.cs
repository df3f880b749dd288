/*
 * Wraps the slot machine records in an array for JSON reading.
 */
using UnityEngine;

[System.Serializable]
public class SmallGameSlotMachinesRecorderList
{
    public SmallGameSlotMachinesRecorder[] list;
}
