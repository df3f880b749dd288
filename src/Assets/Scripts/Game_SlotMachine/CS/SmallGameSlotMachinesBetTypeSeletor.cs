/*
 * One bet-type selector, matched by myType. setAvailable enables or disables the toggle only on
 * the selector whose type matches, and setOnSelect sets startsActive to true on the matching
 * selector and false on every other one.
 */
using UnityEngine;

public class SmallGameSlotMachinesBetTypeSeletor : MonoBehaviour
{
    public int myType = 0;
    public bool IsPitchOn;
    public UIToggle Toggle;
    public void updataBetStatus(int type)
    {
   
    }

    public void setAvailable(bool isAvailable,int index_type)
    {
        if (myType == index_type )
        {
            if(isAvailable)
            {
                Toggle.enabled = true;
            }
            else
            {
                Toggle.enabled = false;
            }
        }
    }
    public void setOnSelect(int type)
    {
        if (myType == type)
        {
            Toggle.startsActive = true;
        }
        else
        {
            Toggle.startsActive = false;
        }
    }
}
