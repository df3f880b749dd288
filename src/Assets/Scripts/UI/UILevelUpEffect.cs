/*
 * Level-up popup: a backdrop and a panel that pops in with the new level and reveals reward slots
 * one at a time with a scale-in and a particle burst. ShowEffect does nothing while isShowing is
 * set. Otherwise it starts the reveal coroutine and HideEffect, which shrinks the panel after a
 * fixed 4 s. A click on the backdrop calls CloseEffect, which stops HideEffect and closes one
 * second later. Both paths end by hiding the backdrop and clearing isShowing.
 */
using UnityEngine;
using System.Collections;
using System;

public class UILevelUpEffect : MonoBehaviour
{
    public GameObject holder;
    public GameObject lvUpEffHolder;
    public UIGrid grid;
    public UIItem[] items;
    public UILabel lvLabel;
    public UILabel tipLabel;
    public float waitTime = 0.2f;
    public float spacingTime = 0.7f;
    public float scaleTime = 0.5f;
    /// <summary>
    /// Blocks overlapping shows and gates CloseEffect; it is cleared only at the end of a closing
    /// sequence.
    /// </summary>
    bool isShowing = false;
    IdWithCount[] nowIwcs;
    int testLevel = 2;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(holder).onClick = CloseEffect;
    }

    public void ShowEffect(int level, IdWithCount[] iwc)
    {
        if (isShowing == false)
        {
            nowIwcs = iwc;
            isShowing = true;
            // Clears a pending closeEffect and any leftover coroutines, so they cannot hide the
            // popup started here.
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            holder.SetActive(true);
            // The closing tween leaves the panel at scale zero, so the scale is reset before
            // ScaleFrom, which animates back to the current scale.
            lvUpEffHolder.transform.localScale = Vector3.one;
            lvUpEffHolder.SetActive(true);
            iTween.ScaleFrom(lvUpEffHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            // A level of -1 marks the max-level reward: no number is shown and the tip text
            // changes.
            if (level == -1)
            {
                lvLabel.text = string.Empty;
                tipLabel.text = "获得满级奖励";
            }
            else
            {
                tipLabel.text = "提升至        级";
                lvLabel.text = level.ToString();
            }
            
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            grid.enabled = true;
            StartCoroutine(showItems());
            // Started by name so that CloseEffect's StopCoroutine("HideEffect") can find it.
            StartCoroutine("HideEffect");
        }
    }

    public void ShowTestEffect()
    {
        if (isShowing == false)
        {
            isShowing = true;
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            holder.SetActive(true);
            // Integer Random.Range excludes 99, so testLevel runs from 1 to 98, and showTestItems
            // needs 98 entries in levelUpgradeInfoes.
            testLevel = UnityEngine.Random.Range(1, 99);
            lvUpEffHolder.transform.localScale = Vector3.one;
            lvUpEffHolder.SetActive(true);
            iTween.ScaleFrom(lvUpEffHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            lvLabel.text = testLevel.ToString();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.localScale = Vector3.one;
                items[i].gameObject.SetActive(false);
            }
            grid.enabled = true;
            StartCoroutine(showTestItems());
            StartCoroutine("HideEffect");
        }
    }

    IEnumerator showTestItems()
    {
        LevelUpgradeInfo info = GameCenter.GD.levelUpgradeInfoes[testLevel - 1];
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < items.Length; i++)
        {
            if (i < info.prize.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].UpdateItem(info.prize[i]);
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }

    IEnumerator showItems()
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < items.Length; i++)
        {
            // Slots past nowIwcs.Length stay hidden, and rewards past items.Length are dropped.
            // Each shown slot needs a ParticleSystem among its children.
            if (i < nowIwcs.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].UpdateItem(nowIwcs[i]);
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }
    IEnumerator HideEffect()
    {
        yield return new WaitForSeconds(4);
        iTween.ScaleTo(lvUpEffHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        holder.SetActive(false);
        isShowing = false;
    }

    public void CloseEffect(GameObject go)
    {
        // Ignored unless the popup is showing and no close is pending, so repeated clicks schedule
        // a single close.
        if (IsInvoking("closeEffect") == false && isShowing == true)
        {
            StopCoroutine("HideEffect");
            Invoke("closeEffect", 1f);
        }
    }

    /// <summary>
    /// Reached through Invoke by its name string, so renaming it breaks CloseEffect and the
    /// CancelInvoke calls.
    /// </summary>
    void closeEffect()
    {
        StartCoroutine(waitCloseEffect());
    }

    IEnumerator waitCloseEffect()
    {
        iTween.ScaleTo(lvUpEffHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        holder.SetActive(false);
        isShowing = false;
    }
}
