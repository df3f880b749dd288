using UnityEngine;

public class JackPoolControl : MonoBehaviour {
	public UIItem item;
	public UIProgressBar progressbar;
	

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// Pulls the jackpot item and progress from GameCenter every frame.
		item.UpdateItem(GameCenter.jackPotItem);
		progressbar.value = GameCenter.jackPotprogress;
	}

	void setPrizePoolValue()
	{
	}
}
