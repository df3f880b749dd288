/*
 * Shows the weapon upgrade ladder and plays an effect over the item whose effect is active; two
 * seconds after the effect starts, the list is refreshed and the effect is hidden again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowUpgrade : MonoBehaviour 
{
	public UIUpgradeItem[] items;
	public GameObject upgradeEffect;

	void Start () 
	{

	}

	void Update () 
	{
	
	}

	public void UpgradeEffect()
	{
		foreach(UIUpgradeItem item in this.items)
		{
			if(item.effect.activeSelf)
			{
				Vector3 itemPos = item.transform.localPosition;

				// The effect moves to the item's x at a fixed height; if several items are active,
				// the last one wins and each starts its own wait.
				this.upgradeEffect.transform.localPosition = new Vector3(itemPos.x,-50f,0);
				this.upgradeEffect.SetActive(true);
				// play effect 
				StartCoroutine("waitEffectEnd");


			}
		}
	}

	public void UpdateUpgradeItems()
	{
		this.upgradeEffect.SetActive(false);
		int currentLevelIndex = -1;
		WeaponUpgradeInfo[] infoList = GameCenter.GD.GetWeaponUpgradeInfoList(GameCenter.NowUser.maxGunValue , out currentLevelIndex);
		
		for(int i = 0; i < this.items.Length; i ++)
		{
			
			// Item i is current when it equals the returned index, and the last flag is true when
			// i is below that index or no index was found (-1); e.g. index 2 marks item 2 current
			// and passes true for items 0 and 1. infoList needs at least items.Length entries.
			items[i].UpdateItem(infoList[i],i == currentLevelIndex,currentLevelIndex == -1 || i < currentLevelIndex);
		}
	}

	IEnumerator waitEffectEnd()
	{
		this.upgradeEffect.gameObject.SetActive(true);
		yield return new WaitForSeconds (2.0f);
		UpdateUpgradeItems();
	}
}
