/*
 * Shows a reward popup: a dimming backdrop plus a panel that pops in, then reveals reward slots
 * one at a time with a scale-in and a particle burst. Each public Show method does nothing while
 * isShowing is set. Otherwise it stores the rewards in nowIwcs or nowIwds, sets totalTime and
 * starts two coroutines: a reveal coroutine and HideEffect, which shrinks the panel after
 * totalTime seconds. A click on the backdrop calls CloseEffect, which cancels HideEffect and
 * schedules closeEffect two seconds later. Either closing path hides the backdrop, clears
 * isShowing and calls onEffectDone.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIGetItemControl : MonoBehaviour 
{
    public UIAtlas itemAtlas;
    public UIAtlas weaponAtlas;
    public GameObject blackholder;
    public GameObject getItemHolder;
    public UIGrid grid;
    /// <summary>
    /// Reward slots are filled from index 0; rewards beyond items.Length are not shown. Each slot
    /// needs a ParticleSystem among its children, because every reveal plays one.
    /// </summary>
    public UIGetItem[] items;
    public float waitTime = 0.2f;
    public float spacingTime = 0.7f;
    public float scaleTime = 0.5f;
    /// <summary>
    /// Set by each Show method and cleared only at the end of HideEffect or waitCloseEffect; it
    /// blocks overlapping shows and gates CloseEffect.
    /// </summary>
    bool isShowing = false;
    IdWithCount[] nowIwcs;
    IdWithDesc[] nowIwds;
    Action onEffectDone;
    public IdWithCount[] testIWC;
    public IdWithDesc[] testIWD;
    public int testLevel = 2;
    /// <summary>
    /// Seconds before HideEffect starts closing: the reward count with a floor of 4, so 6 rewards
    /// give 6 s and 2 rewards give 4 s.
    /// </summary>
    float totalTime = 4;
	// Use this for initialization
	void Start () 
    {
        // A click on the backdrop starts the early close path.
        UIEventListener.Get(blackholder).onClick = CloseEffect;
	}

    public bool IsOnGetItem()
    {
        // The backdrop stays active from a Show call until a closing sequence ends, so this is
        // true for the whole popup, including its shrink-out.
        return blackholder.activeSelf;
    }

    public void ShowEffect(IdWithCount[] iwcs, Action _onEffectDone = null)
    {
        if (isShowing == false)
        {
            totalTime = iwcs.Length > 4 ? iwcs.Length : 4;
            onEffectDone = _onEffectDone;
            nowIwcs = iwcs;
            isShowing = true;
            // Clears a delayed closeEffect and any reveal or hide coroutine left from before, so
            // they cannot hide or refill the panel started here.
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            blackholder.SetActive(true);
            getItemHolder.SetActive(true);
            // The closing tween leaves the panel at scale zero. iTween.ScaleFrom animates from the
            // given scale back to the current one, so the scale must be reset to one first, or the
            // panel would grow to nothing.
            getItemHolder.transform.localScale = Vector3.one;
            iTween.ScaleFrom(getItemHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            // Every slot is hidden; the reveal coroutine reactivates only as many slots as there
            // are rewards.
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            grid.enabled = true;
            StartCoroutine(showItems());
            // Started by name so that StopCoroutine("HideEffect") in CloseEffect can stop it;
            // Unity stops a coroutine by name only if it was started by name.
            StartCoroutine("HideEffect");
        }
    }

    /// <summary>
    /// Same flow as ShowEffect, but the slots show weapons from the weapon atlas with no
    /// background.
    /// </summary>
    public void ShowWeaponItems(IdWithDesc[] iwds, Action _onEffectDone = null)
    {
        if (isShowing == false)
        {
            totalTime = iwds.Length > 4 ? iwds.Length : 4;
            onEffectDone = _onEffectDone;
            nowIwds = iwds;
            isShowing = true;
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            blackholder.SetActive(true);
            getItemHolder.SetActive(true);
            getItemHolder.transform.localScale = Vector3.one;
            iTween.ScaleFrom(getItemHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            grid.enabled = true;
            StartCoroutine(showWeaponItems());
            StartCoroutine("HideEffect");
        }
    }

    /// <summary>
    /// Same flow as ShowEffect, but each slot uses the reward id itself as its sprite name.
    /// </summary>
    public void ShowItemWithSpriteName(IdWithCount[] iwcs, Action _onEffectDone = null)
    {
        if (isShowing == false)
        {
            totalTime = iwcs.Length > 4 ? iwcs.Length : 4;
            onEffectDone = _onEffectDone;
            nowIwcs = iwcs;
            isShowing = true;
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            blackholder.SetActive(true);
            getItemHolder.SetActive(true);
            getItemHolder.transform.localScale = Vector3.one;
            iTween.ScaleFrom(getItemHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            grid.enabled = true;
            StartCoroutine(showItemWithSpriteName());
            StartCoroutine("HideEffect");
        }
    }

    public void ShowOpenEventBoxResult(IdWithCount[] itemList, IdWithDesc[] WeaponList)
    {
        // These arrays are assigned before the isShowing check, so a call during a running popup
        // changes what ShowAllItems reads for its remaining slots.
        nowIwcs = itemList;
        nowIwds = WeaponList;
        if (isShowing == false)
        {
            // Example: 3 items and 2 weapons give 5 s. onEffectDone is cleared, so no callback
            // runs for this popup.
            totalTime = itemList.Length + WeaponList.Length > 4 ? itemList.Length + WeaponList.Length : 4;
            onEffectDone = null;
            isShowing = true;
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            blackholder.SetActive(true);
            getItemHolder.SetActive(true);
            getItemHolder.transform.localScale = Vector3.one;
            iTween.ScaleFrom(getItemHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            grid.enabled = true;
            StartCoroutine(ShowAllItems());
            StartCoroutine("HideEffect");
        }
    }
    /// <summary>
    /// Items fill the first slots and weapons fill the slots after them. With 3 items and 2
    /// weapons, slots 0 to 2 get the items with the item atlas and a background, and slots 3 and 4
    /// get nowIwds[0] and nowIwds[1] with the weapon atlas and no background. Both arrays must be
    /// non-null.
    /// </summary>
    IEnumerator  ShowAllItems()
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < items.Length; i++)
        {
            if (i < nowIwcs.Length + nowIwds.Length)
            {
                items[i].gameObject.SetActive(true);
                if (i < nowIwcs.Length)
                {
                    items[i].icon.atlas = itemAtlas;
                    items[i].UpdateItem(nowIwcs[i]);
                    items[i].bgr.SetActive(true);
                }
                else
                {
                    items[i].icon.atlas = weaponAtlas;
                    items[i].UpdateWeaponItem(nowIwds[i - nowIwcs.Length]);
                    items[i].bgr.SetActive(false);
                }
                items[i].transform.localScale = Vector3.one;
                // The slot pops in from a tenth of its size; the localScale reset just above keeps
                // its end scale at one.
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                // The pause follows only a filled slot, so revealing takes waitTime plus
                // spacingTime per shown reward: 0.2 + 5 × 0.7 = 3.7 s for five rewards.
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }

    public void ShowTestAllItem()
    {
        ShowOpenEventBoxResult(testIWC, testIWD);
    }

    /// <summary>
    /// Test path: keeps totalTime and onEffectDone from before and shows the prize list of a random
    /// level.
    /// </summary>
    public void ShowTestEffect()
    {
        if (isShowing == false)
        {
            isShowing = true;
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            blackholder.SetActive(true);
            // Integer Random.Range excludes its upper bound, so testLevel runs from 1 to 98 and
            // showTestItems reads levelUpgradeInfoes entries 0 to 97.
            testLevel = UnityEngine.Random.Range(1, 99);
            getItemHolder.SetActive(true);
            getItemHolder.transform.localScale = Vector3.one;
            iTween.ScaleFrom(getItemHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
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
                items[i].transform.localScale = Vector3.one;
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
            if (i < nowIwcs.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].icon.atlas = itemAtlas;
                items[i].UpdateItem(nowIwcs[i]);
                items[i].bgr.SetActive(true);
                items[i].transform.localScale = Vector3.one;
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }

    IEnumerator showWeaponItems()
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < items.Length; i++)
        {
            if (i < nowIwds.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].icon.atlas = weaponAtlas;
                items[i].UpdateWeaponItem(nowIwds[i]);
                items[i].bgr.SetActive(false);
                items[i].transform.localScale = Vector3.one;
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }

    IEnumerator showItemWithSpriteName()
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < items.Length; i++)
        {
            if (i < nowIwcs.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].icon.atlas = itemAtlas;
                items[i].UpdateItemWithSpriteName(nowIwcs[i]);
                items[i].bgr.SetActive(true);
                items[i].transform.localScale = Vector3.one;
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }
    /// <summary>
    /// Automatic close: waits totalTime, shrinks the panel over 0.3 s and waits for that tween,
    /// then hides the backdrop, clears isShowing and runs the callback.
    /// </summary>
    IEnumerator HideEffect()
    {
        yield return new WaitForSeconds(totalTime);
        iTween.ScaleTo(getItemHolder, iTween.Hash("scale",  Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        blackholder.SetActive(false);
        isShowing = false;
        if (onEffectDone != null)
        {
            onEffectDone();
        }
    }

    /// <summary>
    /// Ignored unless a popup is showing and no close is pending, so repeated clicks schedule a
    /// single close.
    /// </summary>
    public void CloseEffect(GameObject go)
    {
        if (IsInvoking("closeEffect") == false && isShowing == true)
        {
            StopCoroutine("HideEffect");
            Invoke("closeEffect", 2f);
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

    /// <summary>
    /// Repeats HideEffect's ending without the long wait, so both paths leave isShowing false and
    /// call onEffectDone.
    /// </summary>
    IEnumerator waitCloseEffect()
    {
        iTween.ScaleTo(getItemHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        blackholder.SetActive(false);
        isShowing = false;
        if (onEffectDone != null)
        {
            onEffectDone();
        }
    }
}
