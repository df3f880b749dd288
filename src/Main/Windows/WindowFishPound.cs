/*
 * Shows pound fish in a horizontal strip plus a food counter. UpdateAllPoolFish either hands the
 * fish array to the item manager when there are more fish than item slots, or lays the fixed slots
 * out directly at multiples of manager.itemSize. nowFishs keeps the previous array so that a
 * shrinking list can be detected and the visible window shifted back.
 */
using UnityEngine;

public class WindowFishPound : MonoBehaviour
{
    public UIFishPoundItem[] items;

    public UILabel foodLabel;

    public FishPoundItemManager manager;

    public UIScrollView scrollView;

    public UIGrid grid;

    public FishPoundInterface interfaceForFishPound;

    public PoundFish[] nowFishs;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetFishGoActive(bool active)
    {

    }

    public void UpdateAllPoolFish()
    {
        UpdateAllPoolFish(interfaceForFishPound.fishPoundManger.getAllPoolFish());
    }

    public void UpdateAllPoolFish(PoundFish[] infos)
    {
        bool needRefresh = false;

        // A refresh correction is needed only when the new list is shorter than the one shown
        // before.
        if (nowFishs != null && nowFishs.Length > infos.Length)
            needRefresh = true;

        nowFishs = infos;

        // The food label shows the count of the first food entry, or "0" when there are no
        // entries.
        foodLabel.text = interfaceForFishPound.fishPoundManger.fishFoodCountList.Length > 0 ? interfaceForFishPound.fishPoundManger.fishFoodCountList[0].count.ToString() : "0";

        if (infos.Length == 0)
        {
            scrollView.gameObject.SetActive(false);
        }
        else
        {
            scrollView.gameObject.SetActive(true);
            if (infos.Length > items.Length)
            {
                manager.enabled = true;

                scrollView.enabled = true;

                manager.SetPoundFishInfos(infos);

                if (needRefresh)
                {
                    bool hideScroll = false;

                    for (int i = 0; i < items.Length; i++)
                    {
                        // If a slot's index equals the new length, it points one past the last
                        // fish. For example, with slots at indices 5 to 9 and 10 fish dropping to
                        // 9, the slot at index 9 is now out of range.
                        if (items[i].nowIndex == infos.Length)
                        {
                            hideScroll = true;
                        }
                    }

                    if (hideScroll)
                    {
                        for (int i = 0; i < items.Length; i++)
                        {
                            // Every slot then moves back one index and is repositioned at nowIndex
                            // times itemSize, so slots 5 to 9 become 4 to 8 before the refresh.
                            items[i].nowIndex--;
                            items[i].transform.localPosition = new Vector3(items[i].nowIndex * manager.itemSize, 0, 0);
                        }

                        manager.RefreshAllChildren(true);
                    }
                    else
                    {
                        manager.RefreshAllChildren();
                    }

                }
                else
                {
                    manager.RefreshAllChildren();
                }

            }
            else
            {
                // In the fixed layout, the clip offset and scroll position are reset and the
                // clip-move handler is cleared. Scrolling stays on only when the fish count
                // reaches items.Length - 1.
                scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
                scrollView.transform.localPosition = Vector3.zero;
                manager.enabled = false;

                scrollView.enabled = infos.Length >= items.Length - 1;
                scrollView.GetComponent<UIPanel>().onClipMove = null;

                for (int i = 0; i < items.Length; i++)
                {
                    // Slot i sits at i times itemSize with nowIndex i, and slots beyond the fish
                    // count are hidden.
                    items[i].transform.localPosition = new Vector3(i * manager.itemSize, 0, 0);
                    items[i].nowIndex = i;

                    if (i < infos.Length)
                    {
                        items[i].gameObject.SetActive(true);

                        PoundFish info = infos[i];

                        items[i].UpdatePoundFish(info);

                    }
                    else
                    {
                        items[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
