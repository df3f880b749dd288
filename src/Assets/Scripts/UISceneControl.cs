/*
 * Manages the lobby scene list. It opens and closes the classic-scene panel, turns the two master
 * PVE entries on or off from branch settings, and keeps the new-fry tip in step with the user's
 * notify flag every frame.
 */
using UnityEngine;

public class UISceneControl : MonoBehaviour
{
	public GameObject classicHolder;
	public GameObject fryTip;
	public UIDefaultScene[] scenes;
	private float offsetX;

	private void Start()
	{
		if (this.classicHolder != null)
		{
			UIEventListener.Get(this.classicHolder).onClick = new UIEventListener.VoidDelegate(this.CloseClassicScene);
		}
		// Entries 3 and 4 are switched by openMasterI and openMasterII respectively.
		if (this.scenes.Length > 3)
		{
			this.scenes[3].gameObject.SetActive(GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI);
			this.scenes[4].gameObject.SetActive(GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII);
		}
	}

	private void Update()
	{
		// Compares the states first so that SetActive is called only when the flag changes.
		if (this.fryTip != null && this.fryTip.activeSelf != GameCenter.NowUserNotifySign.notifyHasNewTypeFry)
		{
			this.fryTip.SetActive(GameCenter.NowUserNotifySign.notifyHasNewTypeFry);
		}
	}

	public void ShowClassicScene()
	{
		if (this.classicHolder != null)
		{
			this.classicHolder.SetActive(true);
		}
	}

	public void CloseClassicScene(GameObject go)
	{
		if (this.classicHolder != null)
		{
			this.classicHolder.SetActive(false);
		}
	}

	public void GoToFishPool()
	{
		GameCenter.GotoFishPool();
	}
}
