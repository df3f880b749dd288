/*
 * Runs a prize wheel. startTurn spins the dial to the slot for the result ID, and six seconds
 * later showReward shows either the won item or a no-prize alert. onFinished hides the wheel and
 * invokes the callback stored by startTurn.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class UITurnTable : MonoBehaviour {


    public UITurntableItem[] items;
    public GameObject holder;
    public GameObject rewardHolder;
    public UIItem rewardItem;

    /// <summary>
    /// One ID per 36-degree slot; its position gives the dial angle.
    /// </summary>
    public string[] prizeIdList = new string[10];

    public UISprite dialBg;
    public Ease esae;
    public UIButton buttonPoint;
    int turnTableResult;
    IdWithCount resultIwc;

    System.Action onFinish = null;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void startTurn(string res,IdWithCount iwc,System.Action callback = null)
    {
        GameCenter.WINDOW.LoadingEnd();
        holder.SetActive(true);
        resultIwc = iwc;
        onFinish = callback;

        // The slot index returned by Zalretec.Base.GetArrayIndex for res in prizeIdList sets the
        // final angle.
        turnTableResult = Zalretec.Base.GetArrayIndex(prizeIdList, res);

        // Each slot is 36 degrees: slot 0 ends at -1782 degrees, which is four full turns plus 342
        // degrees, and slot 3 ends at -1674. The spin lasts 5 seconds.
        TweenSettingsExtensions.SetEase(ShortcutExtensions.DORotate(dialBg.transform, new Vector3(0, 0, (float)(-1782 + 36 * (turnTableResult))), 5, RotateMode.FastBeyond360), esae);

        StartCoroutine(showReward());
    }

    IEnumerator showReward()
    {
        // Waits one second past the 5-second spin so the dial is at rest first.
        yield return new WaitForSeconds(6f);
        if (resultIwc.id == "THANKS")
        {
            // The alert's confirm button calls onFinished, which closes the wheel.
            GameCenter.ALERT.CreatWarningBox("很遗憾，本次没有抽中。", onFinished, "提示", "确定");
        }
        else
        {
            rewardHolder.SetActive(true);
            rewardItem.UpdateItem(resultIwc);
        }
    }

    public void onFinished()
    {
        rewardHolder.SetActive(false);
        holder.SetActive(false);
        if(onFinish != null)
        {
            onFinish();
        }
    }
}
