/*
 * One slot machine record: two prize keys and a double flag.
 */
using UnityEngine;

[System.Serializable]
public class SmallGameSlotMachinesRecorder
{
    public string betSysPrizeKey;
    public string betPrizeDoubleKey;
    public int doubleFlag;
}
