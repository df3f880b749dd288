/*
 * Drives one newbie-guide hint: holder is the text window and pointHolder is the pointer. init
 * must run before any click, because it stores the guide and binds both click handlers. A window
 * click does nothing until hitWindowCanClose is set; then the flag clears, the window hides and
 * the guide starts stepOnClose[ngType], so ngType 4 starts step 3. A pointer click always reaches
 * guide.Onclick, and it hides the pointer only when hitPointCanClose is set.
 */
using UnityEngine;

/// <summary>
/// 新手引导的提示窗 : holder 是提示文字的窗口, pointHolder 是指向按钮的手指
/// 窗口可关闭后 (hitWindowCanClose) 点击就关闭, 引导进入这一步的操作 (UINewGuide.startStep); 点击手指等于点击它指着的道具按钮
/// </summary>
public class HitWindowControl : MonoBehaviour
{
    public GameObject holder;
    public GameObject pointHolder;
    public UILabel textLabel;
    public bool hitWindowCanClose = false;
    public bool hitPointCanClose = false;
    private UINewGuide guide;
    // 每一步 (NewGuideType) 的窗口关闭后开始的 startStep; -1 : 这一步不显示窗口
    private static readonly int[] stepOnClose = { 0, 1, 2, -1, 3, 4, -1, 6 };

    public void init(UINewGuide newGuide)
    {
        guide = newGuide;
        UIEventListener.Get(holder).onClick = onClickWindow;
        UIEventListener.Get(pointHolder).onClick = onClickPoint;
    }

    public void setText(string text)
    {
        textLabel.text = text;
    }

    void onClickWindow(GameObject go)
    {
        if (hitWindowCanClose) {
            hitWindowCanClose = false;
            holder.SetActive(false);
            guide.startStep(stepOnClose[(int)guide.ngType]);
        }
    }

    void onClickPoint(GameObject go)
    {
        guide.Onclick();
        if (hitPointCanClose) {
            pointHolder.SetActive(false);
        }
    }
}
