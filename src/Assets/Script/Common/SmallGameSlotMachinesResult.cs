/*
 * Slot machine outcome: the bet prize worth, the double flag and the sw prize values.
 */
using UnityEngine;

[System.Serializable]
public class SmallGameSlotMachinesResult
{
    public long betPrizeWorth;
    public int doubleFlag;
    public int swFlag;
    public long swPrizeWorth;
    public int swSysPrizeWorth;
}
