/*
 * Fills the upgrade window's rows from the user's gun level. It plays an effect over any row whose
 * own effect is showing, then rebuilds the rows two seconds later.
 */
using UnityEngine;
using System.Collections;

public class NGWindowUpgrade : MonoBehaviour
{
	public UIUpgradeItem[] items;
	public GameObject upgradeEffect;

	private UINewGuide uiNewGuide;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void UpgradeEffect()
	{
		foreach (UIUpgradeItem item in items) {
			if(item.effect.activeSelf)
			{
				Vector3 v3 = item.transform.localPosition;
				upgradeEffect.transform.localPosition = new Vector3(v3.x,-50,0);
				upgradeEffect.SetActive(true);
				StartCoroutine("waitEffectEnd");
			}
		}
	}

	public void OnInit(UINewGuide ng)
	{
		uiNewGuide = ng;
	}

	public void UpdateUpgradeItems()
	{
		upgradeEffect.SetActive (false);
		int currentIndex = -1;
		WeaponUpgradeInfo[] infos = uiNewGuide.GD.GetWeaponUpgradeInfoList (uiNewGuide.user.maxGunValue, out currentIndex);
		
		for (int i = 0; i < items.Length; i++) {
			// With currentIndex 2, row 2 is marked current and the last flag is set for rows 0 and
			// 1; -1 sets it for every row. infos needs at least as many entries as items.
			items[i].UpdateItem(infos[i], (i == currentIndex) , (currentIndex == -1 || i < currentIndex) );
		}
	}

	IEnumerator waitEffectEnd()
	{
		upgradeEffect.gameObject.SetActive (true);
		yield return new WaitForSeconds (2f);
		UpdateUpgradeItems ();

		// Once the rows are rebuilt, reaching gun value 5 moves the guide on with setType(5).
		if(uiNewGuide.user.nowGunValue == 5){
			uiNewGuide.setType(5);
		}
	}
}
