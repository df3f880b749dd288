/*
 * Shows one pound fish's name, sale value, passivity text, hunger bar and icon, and can build its
 * model under fishNode for preview. The list overload records realIndex, which GetRealIndex
 * returns.
 */
using UnityEngine;


public class UIFishPoundItem : MonoBehaviour
{
	public UISprite fishIcon;

	public UILabel namelabel;
	public UILabel coinLabel;
	public UILabel infoLabel;

	public UIProgressBar hungryProgress;
	public Transform fishNode;

	public int nowIndex = 0;

	public PoundFish nowFish;
	private GameObject nowFishGo;

	void Start () 
	{
	
	}

	public void UpdatePoundFish(GameObject go , int index , int realIndex , PoundFish fish)
	{
		nowIndex = realIndex;
		nowFish = fish;
		UpdatePoundFish (fish);
	}

	public void UpdatePoundFish(PoundFish fish)
	{
		nowFish = fish;
		namelabel.text = GameCenter.GD.GetFishInfo (fish.fishType).name;
		coinLabel.text = fish.saleValue.ToString();
		infoLabel.text = fish.passivityDesc;
		float a = fish.curHunger;
		float b = fish.fullHunger;
		// Float division gives the bar fill: curHunger 30 of fullHunger 60 shows 0.5.
		hungryProgress.value = a / b;

		fishIcon.spriteName = fish.fishType;
		fishIcon.MakePixelPerfect ();
	}

	public void CreatFish(string id)
	{
		// Any previous model is destroyed first, so there is at most one; an empty id only clears
		// it.
		if (nowFishGo != null)
			GameObject.Destroy (nowFishGo);

		if (!string.IsNullOrEmpty (id)) {
			nowFishGo = GameObject.Instantiate (GameCenter.GD.GetFishPrefab (id));
			nowFishGo.transform.parent = fishNode;
			// Layer 5 is Unity's default UI layer; the loop below sets every child to it too.
			nowFishGo.layer = 5;

			foreach (var item in nowFishGo.GetComponentsInChildren<Transform> ()) {
				item.gameObject.layer = 5;
			}

			nowFishGo.transform.localScale = Vector3.one * GameCenter.GD.GetPoolFishShowInfo (id).sizeOnPanel;
			nowFishGo.transform.localPosition = new Vector3 (0, 0, -300);
		}
	}
		

	public int GetRealIndex()
	{
		return nowIndex;
	}
		
}
