/*
 * Fills one wheel slot with an item's count and its icon from the game database.
 */
using UnityEngine;

public class UITurntableItem : MonoBehaviour
{

    public int index;
    public UILabel lab;
    public UISprite sp;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpDataItemInfo(DailyDialItemInfo info, bool doNotCount1 = false)
    {
        // With doNotCount1, a count of exactly 1 shows no number, while other counts are shown as
        // usual.
        if (doNotCount1)
        {
            if (info.count == 1)
            {
                lab.text = string.Empty;
            }
            else
            {
                lab.text = string.Empty + info.count;
            }
        }
        else
        {
            lab.text = string.Empty + info.count;
        }
        
        sp.spriteName = GameCenter.GD.GetItemInfo(info.itemId).icon;
    }
}
