/*
 * Builds a box-reward window from shared game state. Start picks the title, then fills one slot
 * per entry in the event box status list and hides the spare slots. ShowEventBoxTips opens a
 * single shared prize popup next to a clicked slot. The popup closes when it is clicked or when
 * any slot's open-box callback fires.
 */
using UnityEngine;

public class WindowEventBox : MonoBehaviour
{
    public UITexture titleIconImage;
    public UISprite titleIcon;
    public UIEventBoxItem[] boxItems;
    public UIGrid grid;
    public GameObject tipsHolder;
    public UIItem[] tipItems;
    public UIGrid tipsGrid;


    public float fixPosX;

    private void Start()
    {
        UIEventListener.Get(tipsHolder).onClick = HideEventBoxTip;

        // Only one title is shown: the downloaded texture when custom_title is 1, otherwise the
        // sprite.
        titleIcon.gameObject.SetActive(GameCenter.EventBoxInfo.custom_title != 1);
        titleIconImage.gameObject.SetActive(GameCenter.EventBoxInfo.custom_title == 1);


        if (GameCenter.EventBoxInfo.custom_title == 1)
        {
            AsyncImageDownload.Instance.SetAsyncImage(GameCenter.EventBoxInfo.title_address, titleIconImage);
        }


        for (int i = 0; i < boxItems.Length; i++)
        {
            // Every slot gets the close callback, including hidden ones. Slots past the end of
            // boxList are hidden, so with 3 boxes and 5 slots, slots 3 and 4 are turned off.
            boxItems[i].openBoxCallBack = HideEventBoxTip;
            if (i < GameCenter.InterfaceForEventBox.eventBoxStatus.boxList.Length)
            {
                boxItems[i].gameObject.SetActive(true);
                boxItems[i].UpdateEventBoxItem(GameCenter.InterfaceForEventBox.eventBoxStatus.boxList[i]);
            }
            else
            {
                boxItems[i].gameObject.SetActive(false);
            }

        }

        grid.enabled = true;
    }

    public void ShowEventBoxTips(UIEventBoxItem item)
    {
        tipsHolder.SetActive(true);
        // The popup's x follows the slot but is clamped to ±fixPosX, while y and z stay as they
        // are. For example, with fixPosX 200, a slot at x -250 puts the popup at -200, and a slot
        // at 120 puts it at 120.
        tipsHolder.transform.localPosition = new Vector3(Mathf.Abs(item.transform.localPosition.x) > fixPosX ?
                                                        item.transform.localPosition.x > 0 ? fixPosX : -fixPosX : item.transform.localPosition.x, tipsHolder.transform.localPosition.y, tipsHolder.transform.localPosition.z);


        // The current info's prize entries fill the tip slots in order, and tip slots beyond the
        // prize count are hidden.
        IdWithDesc[] infos = item.GetNowInfo().prize;

        for (int i = 0; i < tipItems.Length; i++)
        {
            if (i < infos.Length)
            {
                tipItems[i].gameObject.SetActive(true);

                tipItems[i].UpdateItem(infos[i]);
            }
            else
            {
                tipItems[i].gameObject.SetActive(false);
            }
        }

        tipsGrid.enabled = true;
    }

    public void HideEventBoxTip(GameObject go)
    {
        tipsHolder.SetActive(false);
    }

    public void HideEventBoxTip()
    {
        tipsHolder.SetActive(false);
    }
}
