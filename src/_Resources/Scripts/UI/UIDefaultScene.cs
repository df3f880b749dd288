/*
 * Draws one scene entry button and lets the user enter that scene when it is unlocked. Awake hooks
 * the click, Start calls CheckSceneInfo to fill the labels and tint, and Update keeps the player
 * count current. For the five PVE types the sprite is white when the user's highest gun value
 * reaches the scene minimum and black otherwise, and buttonOnClick treats white as the unlock
 * flag.
 */
using UnityEngine;

public class UIDefaultScene : MonoBehaviour {
	public SceneDetailType type;
	public UILabel needGunValueLabel;
	public UILabel peopleNumLabel;
	public UILabel needCoinLabel;
	public UISprite sceneSp;
	public UISprite sceneRatioSp;

	// Use this for initialization
	void Awake () {
		UIEventListener.Get (gameObject).onClick = buttonOnClick;
	
	}

	// Use this for initialization
	void Start () {
		CheckSceneInfo ();
	}

	public void CheckSceneInfo()
	{
		needGunValueLabel.text = GameCenter.GD.GetSceneInfo (type).minGunValue.ToString ();
		// Shows an empty coin limit when the table is missing or has no entry for this type.
		needCoinLabel.text = GameCenter.SecneCoinLimit != null &&
			GameCenter.SecneCoinLimit.ContainsKey (type) ? GameCenter.SecneCoinLimit [type] : string.Empty;

		if (sceneRatioSp != null)
		{
			// Builds the ratio sprite name from the scene's gun ratio; for example, ratio 2 gives
			// ButtonscenesRate_02.
			sceneRatioSp.spriteName = "ButtonscenesRate_0" + GameCenter.GD.GetSceneInfo (type).gunRatio.ToString ();
			sceneRatioSp.MakePixelPerfect ();
		}

		if (type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle || type == SceneDetailType.PVEPro
		    || type == SceneDetailType.PVEMasterI || type == SceneDetailType.PVEMasterII)
		{
			if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo (type).minGunValue)
			{
				if (sceneRatioSp != null)
				{
					sceneRatioSp.color = Color.white;
				}
				sceneSp.color = Color.white;
			}
			else
			{
				if (sceneRatioSp != null)
				{
					sceneRatioSp.color = Color.black;
				}
				
				sceneSp.color = Color.black;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle || type == SceneDetailType.PVEPro
		    || type == SceneDetailType.PVEMasterI || type == SceneDetailType.PVEMasterII)
		{
			SetInfo ();
		}
	}

	public void SetInfo()
	{
		if (peopleNumLabel != null)
		{
			peopleNumLabel.text = GameCenter.GetRoomPlayerCount (type).ToString ();
		}
	}

	public void buttonOnClick(GameObject go)
	{
		if (type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle || type == SceneDetailType.PVEPro
		    || type == SceneDetailType.PVEMasterI || type == SceneDetailType.PVEMasterII)
		{
			// Clicks pass only while the tint is white, so anything that recolors sceneSp also
			// changes whether the scene opens.
			if (sceneSp.color  == Color.white)
			{
				GameCenter.GotoGameScene (type);
			}
		}
	}
}
