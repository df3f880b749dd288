/*
 * Shows one of two modal panels, the standard alert or the urgent notice, behind a shared holder
 * object. Both panels share the confirm and cancel callbacks. Opening fills the labels, shows or
 * hides the cancel button, centres the confirm button when it stands alone, and scales the panel
 * in. Opening and closing each send OnAlertStart or OnAlertEnd to the UIRoot object. Start
 * publishes the instance as GameCenter.ALERT.
 */
using UnityEngine;

public class AlertBox : MonoBehaviour
{
    public GameObject holder;
    public GameObject alert;
    public UILabel titleLabel;
    public UILabel alertLabel;
    public UILabel buttonActionLabel;
    public UILabel buttonCancelLabel;
    public GameObject buttonConfirm;
    public GameObject buttonCancel;

    //1.7（demo）新增功能
    public GameObject notic;
    public UILabel noticTitleLabel;
    public UILabel noticAlertLabel;
    public UILabel noticButtonActionLabel;
    public UILabel noticButtonCancelLabel;
    public GameObject noticButtonConfirm;
    public GameObject noticButtonCancel;

    /// <summary>
    /// A later box overwrites these, so only the callbacks of the box opened most recently run.
    /// </summary>
    private System.Action action;
    private System.Action cancelAction;

    void Start()
    {
        GameCenter.ALERT = this;
    }

    void Update()
    {

    }

    public void CreatAlertBox(string _desc, System.Action _action, string _title = "确认信息", string _confirm = "确定", string _cancel = "取消", System.Action _cancelAction = null)
    {
        creatBox(_desc, _action, _cancelAction, _title, _confirm, _cancel, true);
    }
    public void CreatAlertBox(string _desc, System.Action _action, System.Action _cancelAction)
    {
        creatBox(_desc, _action, _cancelAction, "确认信息", "确定", "取消", true);
    }

    /// <summary>
    /// A warning box has no cancel button and no cancel callback.
    /// </summary>
    public void CreatWarningBox(string _desc, System.Action _action = null, string _title = "确认信息", string _confirm = "确定")
    {
        creatBox(_desc, _action, null, _title, _confirm, string.Empty, false);
    }

    //1.7（Demo20160512新需求） 紧急公告
    public void CreatUrgentNotice(string _desc, System.Action _action, string _title = "紧急公告", string _confirm = "确定", string _cancel = "取消", System.Action _cancelAction = null)
    {
        // The urgent notice also passes false for the cancel button, so _cancel only sets a label
        // on a hidden button.
        creatNotic(_desc, _action, _cancelAction, _title, _confirm, _cancel, false);
    }

    void creatBox(string _desc, System.Action _action, System.Action _cancelAction, string _title, string _confirm, string _cancel, bool needCancelButton)
    {
        action = _action;
        cancelAction = _cancelAction;
        titleLabel.text = _title;
        alertLabel.text = _desc;
        buttonActionLabel.text = _confirm;
        buttonCancelLabel.text = _cancel;
        buttonCancel.SetActive(needCancelButton);
        // With a cancel button, confirm sits at x -160 to leave room for it; without one, it is
        // centred at x 0.
        buttonConfirm.transform.localPosition = new Vector3(needCancelButton ? -160 : 0, -204, 0);

        openAlertBox(alert);

        // The scale is reset to full before the tween, because ScaleFrom animates toward the
        // current scale and a shrunken panel would otherwise end small.
        alert.transform.localScale = Vector3.one;
        iTween.ScaleFrom(alert, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    void creatNotic(string _desc,//紧急公告
                    System.Action _action,
                    System.Action _cancelAction,
                    string _title,
                    string _confirm,
                    string _cancel,
                    bool needCancelButton)
    {
        action = _action;
        cancelAction = _cancelAction;
        noticTitleLabel.text = _title;
        noticAlertLabel.text = _desc;
        noticButtonActionLabel.text = _confirm;
        noticButtonCancelLabel.text = _cancel;
        noticButtonCancel.SetActive(needCancelButton);
        noticButtonConfirm.transform.localPosition = new Vector3(needCancelButton ? -220 : 0, -293, 0);

        openAlertBox(notic);

        notic.transform.localScale = Vector3.one;
        iTween.ScaleFrom(notic, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void OnAction()
    {
        // The callback is copied and the box closed first, so a callback that opens a new box
        // leaves that box visible.
        System.Action _current = action;
        closeAlertBox();
        if (_current != null)
        {
            _current();
        }
    }

    public void OnCancel()
    {
        if (cancelAction != null)
        {
            cancelAction();
        }
        closeAlertBox();
    }

    void openAlertBox(GameObject go)
    {
        go.SetActive(true);
        holder.SetActive(true);
        // DontRequireReceiver makes the message optional, so a UIRoot with no OnAlertStart handler
        // causes no error.
        GameObject.FindObjectOfType<UIRoot>().gameObject.SendMessage("OnAlertStart", null, SendMessageOptions.DontRequireReceiver);
    }

    void closeAlertBox()
    {
        alert.SetActive(false);
        if (notic != null)
        {
            notic.SetActive(false);
        }
        holder.SetActive(false);
        GameObject.FindObjectOfType<UIRoot>().gameObject.SendMessage("OnAlertEnd", null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reports whether either panel is showing, because both share holder.
    /// </summary>
    public bool IsOnAlert()
    {
        return holder.activeSelf;
    }
}
