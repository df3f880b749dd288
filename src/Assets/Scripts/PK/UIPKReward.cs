/*
 * Fills a rank's reward slots from a list of items, hiding unused slots and ignoring items beyond
 * the slot count.
 */
using UnityEngine;

public class UIPKReward : MonoBehaviour {

    public UIItem[] items;
    public IdWithCount[] nowIwcs;

	// Use this for initialization
	void Start () {
	
	}

    public void UpdateItems(IdWithCount[] iwcs)
    {
        nowIwcs = iwcs;
        for (int i = 0; i < items.Length; i++)
        {
            if (i < iwcs.Length)
            {
                items[i].gameObject.SetActive(true);
                // Jackpot entries are shown as a description instead of a count. Counts 6, 3, 2
                // and 1 map to 100%, 60%, 40% and 20%, and any other count gets the plain JP 抽奖机会
                // text.
                if (iwcs[i].id == InventoryItemType.JACKPOT.ToString())
                {
                    string descString = "JP 抽奖机会";
                    switch (iwcs[i].count)
                    {
                        case 6:
                            descString = "JP抽奖机会 100%";
                            break;
                        case 3:
                            descString = "JP抽奖机会 60%";
                            break;
                        case 2:
                            descString = "JP抽奖机会 40%";
                            break;
                        case 1:
                            descString = "JP抽奖机会 20%";
                            break;
                    }
                    items[i].UpdateItem(new IdWithDesc(iwcs[i].id, descString));
                }
                else
                {
                    items[i].UpdateItem(iwcs[i]);
                }
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
    }
}
