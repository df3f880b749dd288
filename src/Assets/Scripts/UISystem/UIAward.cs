/*
 * Pops up an award amount with a scale-in tween. When there is an addon, a "+addon" label scales
 * in half a second later. Both hide after a further 4.3 seconds. Calling showAward again stops the
 * pending coroutine and restarts the timing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAward : MonoBehaviour
{
	public GameObject holder;
	public UILabel awardLabel;
	public UILabel awardAddonLabel;

	private bool haveAddCoin = false;

	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void showAward(int award, int addon = 0)
	{
		holder.SetActive (true);
		awardAddonLabel.gameObject.SetActive (false);
		awardLabel.text = award.ToString ();
		awardAddonLabel.text = "+" + addon.ToString ();
		// The scale is reset to one before ScaleFrom, so the tween ends at full size even after an
		// interrupted tween.
		holder.transform.localScale = Vector3.one;
		iTween.ScaleFrom(holder, iTween.Hash("scale", Vector3.one/10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		haveAddCoin = (addon != 0);
		// Stops an earlier waitFinish so it can't hide this popup early.
		StopAllCoroutines ();
		StartCoroutine (waitFinish ());
	}

	private IEnumerator waitFinish()
	{
		if (haveAddCoin) {
			yield return new WaitForSeconds (0.5f);
			awardAddonLabel.gameObject.SetActive (true);
			awardAddonLabel.transform.localScale = Vector3.one;
			iTween.ScaleFrom(awardAddonLabel.gameObject, iTween.Hash("scale", Vector3.one/10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
		// The popup stays visible 4.3 seconds in total, or 4.8 seconds with an addon.
		yield return new WaitForSeconds (4.3f);
		awardAddonLabel.gameObject.SetActive (false);
		holder.SetActive (false);
	}
}
