/*
 * Shows the count of one catalyst entry; Update re-applies the stored entry every frame, so
 * nowInfo must be set before it runs.
 */
using UnityEngine;

public class UICatalystItem : MonoBehaviour {
	
	public UILabel countLabel;
	public UIButton buttonCatalyst;
	public FishPoolCatalystInfo nowInfo;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Update()
	{
		UpdateCatalysInfo (nowInfo);
	}
	
	public void UpdateCatalysInfo(FishPoolCatalystInfo catalystInfo)
	{
		nowInfo = catalystInfo;
		countLabel.text = catalystInfo.count.ToString ();
	}
}
