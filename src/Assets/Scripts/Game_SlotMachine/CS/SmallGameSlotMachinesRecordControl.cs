/*
 * Fills the record rows in order from the given list: row i shows entry i's two keys, and rows
 * beyond the list's length keep whatever icons they had.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmallGameSlotMachinesRecordControl : MonoBehaviour
{
    public SmallGameSlotMachinesRecordsFishes[] fishRecordList;

    public void setFishesRecordIcon(List<SmallGameSlotMachinesRecorder> list)
	{
        int index = 0;
        foreach (var fishRecord in fishRecordList)
        {
            if (list.ToArray().Length > index)
            {
                fishRecord.setIcon(list[index].betSysPrizeKey, list[index].betPrizeDoubleKey);
                index++;
            }
        }

	}
}
