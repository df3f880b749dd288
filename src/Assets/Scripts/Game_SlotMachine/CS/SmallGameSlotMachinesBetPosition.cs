/*
 * Each frame, shows the bet total stored under myType in dataSource.slotBetPostionList. Totals of
 * 100000 or more are divided by 10000 and shown with a 万 suffix, so 250000 shows as "25万".
 */
using UnityEngine;

public class SmallGameSlotMachinesBetPosition : MonoBehaviour
{
    public string myType;
    public UILabel labelConut;

    public PostOfficeClientForSmallGameSlotMachines dataSource = null;
	
	// Update is called once per frame
	void Update () {
        if (dataSource != null && dataSource.slotBetPostionList.ContainsKey(myType))
        {
            labelConut.text = dataSource.slotBetPostionList[myType] >= 100000
                                  ? (dataSource.slotBetPostionList[myType]/10000) + "万"
                                  : dataSource.slotBetPostionList[myType].ToString();
        }
	}
}
