/*
 * Opens and closes the guide's upgrade and battery windows over a shared holder, refreshes
 * whichever one is visible, and passes upgrade requests to the callback given to OnInit. Opening
 * shows the holder first and then scales the window in; closing hides the window and then the
 * holder.
 */
using UnityEngine;

public class NGWindowControl : MonoBehaviour 
{
	public GameObject holder;
	public NGWindowUpgrade windowUpgrade;
	public WindowBattery windowBattery;

	private event NGUpgrdeWindowUpgrade _Upgrade;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnInit(NGUpgrdeWindowUpgrade upgrade, UINewGuide ng)
	{
		_Upgrade = upgrade;
		windowUpgrade.OnInit (ng);
	}

	public virtual void OnRefresh(WindowType type)
	{
		// Hidden windows are not refreshed.
		switch (type) {
		case WindowType.UpgradeWindow:
			if(windowUpgrade.gameObject.activeSelf)
			{
				windowUpgrade.UpgradeEffect();
			}
			break;
		case WindowType.BatteryManager:
			if( windowBattery.gameObject.activeSelf)
			{
				windowBattery.UpdateBatteryState();
			}
			break;
		default:
			break;
		}
	}

	public virtual void OnOnpenWindow(WindowType type, params object[] list)
	{
		switch (type) {
		case WindowType.UpgradeWindow:
			openWindowUpgrade();
			break;
		default:
			break;
		}
	}

	public void openWindow()
	{
		holder.SetActive (true);
	}

	public void openWindowUpgrade()
	{
		openWindow ();
		windowUpgrade.gameObject.SetActive (true);
		iTween.ScaleFrom(windowUpgrade.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
		
		// Rebuilds the item rows each time the window opens.
		windowUpgrade.UpdateUpgradeItems ();
	}

	public void closeWindow()
	{
		holder.SetActive (false);
	}

	public void closeWindowUpgrade()
	{
		windowUpgrade.gameObject.SetActive (false);
		closeWindow ();
	}

	public void OpenBattery()
	{
		openWindow ();
		windowBattery.gameObject.SetActive (true);
		iTween.ScaleFrom (windowBattery.gameObject, iTween.Hash ("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}

	public void CloserBattery()
	{
		windowBattery.gameObject.SetActive (false);
		closeWindow ();
	}

	public void UpgradeBattery()
	{
		// Throws if OnInit has not set the callback.
		_Upgrade ();
	}
}
