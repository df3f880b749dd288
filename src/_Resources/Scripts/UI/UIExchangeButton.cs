/*
 * One category tab in the exchange shop, holding its toggle, title and category.
 */
using UnityEngine;

public class UIExchangeButton : MonoBehaviour {
	public UIToggle toggle;
	public UILabel titleLabel;
	public ItemExchangeShopCategory nowCategory;

	// Use this for initialization
	void Start () {
	
	}

	void Update()
	{
	}
}
