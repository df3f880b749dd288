using UnityEngine;

/// <summary>
/// 新手引导的提示窗 : holder 是提示文字的窗口, pointHolder 是指向按钮的手指
/// 窗口可关闭后 (hitWindowCanClose) 点击就关闭; 点击手指等于点击它指着的道具按钮
/// </summary>
public class HitWindowControl : MonoBehaviour
{
    public GameObject holder;
    public GameObject pointHolder;
    public UILabel textLabel;
    public bool hitWindowCanClose = false;
    public bool hitPointCanClose = false;
    private UINewGuide guide;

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
