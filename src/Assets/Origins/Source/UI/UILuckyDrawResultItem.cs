/*
 * A prize card that shows its item, flips face-down, and later flips up to reveal a selection.
 * UpdateItem fills the card, then ChangeToSelect turns it 90° about Y. At the edge-on point it
 * swaps to the unknown sprite and turns back, setting canClick only at the end. SelectItem fills
 * in the chosen item and runs the same flip the other way, then calls the stored OnResultOver.
 * Each half takes 0.1 s delay plus 0.35 s, so a full flip lasts 0.9 s.
 */
using UnityEngine;

public class UILuckyDrawResultItem : UILuckyDrawItem
{
	public GameObject unKnowSp;
	public bool canClick;

	private OnResultOver _OnResultOver;
	
	void Start()
	{
	}
	
	void Update()
	{

	}

	public void UpdateItem(IdWithCount iwc, OnResultOver onresultover)
	{
		_OnResultOver = onresultover;

		unKnowSp.SetActive(false);
		nameLabel.gameObject.SetActive(true);
		icon.gameObject.SetActive(true);
		countLabel.gameObject.SetActive(true);

		ItemInfo info = GameCenter.GD.GetItemInfo(iwc.id);
		
		nameLabel.text = info.name;
		
		icon.spriteName = info.icon;
		icon.MakePixelPerfect();
		
		countLabel.text = iwc.count.ToString();

		ChangeToSelect();
	}

	public void ChangeToSelect()
	{
		canClick = false;
		// iTween calls the oncomplete handler by method name on this object, so onRotation and the
		// later handlers must keep these exact names.
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",new Vector3(0,90,0),"time",0.35f,"delay",0.1f,"easetype",iTween.EaseType.easeInSine,"oncomplete","onRotation"));
	}

	void onRotation()
	{
		nameLabel.gameObject.SetActive(false);
		countLabel.gameObject.SetActive(false);
		icon.gameObject.SetActive(false);
		unKnowSp.SetActive(true);

		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",Vector3.zero,"time",0.35f,"delay",0.1f,"easetype",iTween.EaseType.easeInSine,"oncomplete","onRotationEnd"));
	}

	void onRotationEnd()
	{
		canClick = true;
	}

	public void SelectItem(IdWithCount iwc)
	{
		ItemInfo info = GameCenter.GD.GetItemInfo(iwc.id);
		
		nameLabel.text = info.name;
		
		icon.spriteName = info.icon;
		icon.MakePixelPerfect();
		
		countLabel.text = iwc.count.ToString();

		waitRotation();
	}

	private void waitRotation()
	{
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",new Vector3(0,90,0),"time",0.35f,"delay",0.1f,"easetype",iTween.EaseType.easeInSine,"oncomplete","selectOnRotation"));
	}

	void selectOnRotation()
	{
		unKnowSp.SetActive(false);
		nameLabel.gameObject.SetActive(true);
		countLabel.gameObject.SetActive(true);
		icon.gameObject.SetActive(true);
		
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",Vector3.zero,"time",0.35f,"delay",0.1f,"easetype",iTween.EaseType.easeInSine,"oncomplete","selectOnRotationEnd"));
	}
	
	void selectOnRotationEnd()
	{
		// Runs the delegate stored by UpdateItem, so UpdateItem must have been called on this card
		// first.
		_OnResultOver();
	}
}
