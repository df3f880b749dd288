/*
 * Pops up a reward panel with a coin amount, an optional item icon and a background chosen by the
 * torpedo flag, then hides it after six seconds unless closeBingo hides it first.
 */
using UnityEngine;
using System.Collections;

public class UIBingo : MonoBehaviour {
	public GameObject holder;
	public GameObject itemHolder;
	public UILabel coinLabel;
	public UISprite coinBgr;
	public UISprite item;
	public UILabel itemCountLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	public void showBingo(long coin,string id, bool isTorpedo = false)
	{
		holder.SetActive (true);
		// A null id hides the item icon and skips the icon lookup.
		itemHolder.gameObject.SetActive (id == null ? false : true);
		if (id != null)
		{
			item.spriteName = GameCenter.GD.GetItemIcon(id);
			item.MakePixelPerfect();
		}
		coinLabel.text = coin.ToString ();
		if (isTorpedo)
		{
			coinBgr.spriteName = "bigfishbg-03";
		}
		else
		{
			coinBgr.spriteName = "bigfishbg-01";
		}
		coinBgr.MakePixelPerfect();
		
		// Restarting by name resets the six-second timer when a new reward arrives while one is
		// still showing.
		StopCoroutine ("hideBingo");
		StartCoroutine ("hideBingo");
	}
	
	private IEnumerator hideBingo()
	{
		yield return new WaitForSeconds(6.0f);
		holder.SetActive (false);
	}
	
	public void closeBingo()
	{
		StopAllCoroutines ();
		holder.SetActive (false);
	}
}
