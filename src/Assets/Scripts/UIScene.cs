/*
 * Represents one selectable room entry in the lobby. On Awake it instantiates the first prefab as
 * the normal scene and, if a second prefab exists, a PVP variant under the same parent;
 * ChangeScene shows one and hides the other. PVE entries refresh their player count every frame. A
 * click enters the room, or checks PK ticket info, only while this entry is at scale one.
 */
using System;
using Spine.Unity;
using UnityEngine;

public class UIScene : MonoBehaviour
{
	public SceneDetailType type;
	public GameObject[] scenePrefabs;
	public UILabel needGunValueLabel;
	public UILabel peopleNumLabel;
	private GameObject sceneGo;
	private GameObject scenePvp;
	public UISprite sceneSp;
	public SkeletonAnimation sceneAnimation;

	private void Awake()
	{
		this.CreatScene();
		this.CreatPVP();
	}

	private void Start()
	{
		// The minimum gun value comes from game data for this entry's type.
		this.needGunValueLabel.text = GameCenter.GD.GetSceneInfo(this.type).minGunValue.ToString();
	}

	private void Update()
	{
		if (this.type == SceneDetailType.PVENewbie || this.type == SceneDetailType.PVEMiddle || this.type == SceneDetailType.PVEPro)
		{
			this.SetInfo();
		}
	}

	public void CreatScene()
	{
		// scenePrefabs must hold at least one element.
		this.sceneGo = UnityEngine.Object.Instantiate<GameObject>(this.scenePrefabs[0]);
		this.sceneSp = this.sceneGo.GetComponent<UISprite>();
		this.sceneAnimation = this.sceneGo.GetComponent<SkeletonAnimation>();
		this.sceneGo.transform.parent = base.transform;
		// Prefabs without a UISprite, such as a Spine animation, are scaled up 90 times.
		// Sprite-based ones keep scale 1 and get depth 1.
		if (this.sceneGo.GetComponent<UISprite>() == null)
		{
			this.sceneGo.transform.localPosition = Vector3.zero;
			this.sceneGo.transform.localScale = Vector3.one * 90f;
		}
		else
		{
			this.sceneGo.transform.localPosition = Vector3.zero;
			this.sceneGo.transform.localScale = Vector3.one;
			this.sceneGo.GetComponent<UISprite>().depth = 1;
		}
	}

	public void CreatPVP()
	{
		if (this.scenePrefabs.Length > 1)
		{
			this.scenePvp = UnityEngine.Object.Instantiate<GameObject>(this.scenePrefabs[1]);
			// This replaces the sceneAnimation taken from the first prefab, so when a PVP variant
			// exists, sceneAnimation refers to the variant.
			this.sceneAnimation = this.scenePvp.GetComponent<SkeletonAnimation>();
			this.scenePvp.transform.parent = base.transform;
			if (this.scenePvp.GetComponent<UISprite>() == null)
			{
				this.scenePvp.transform.localPosition = Vector3.zero;
				this.scenePvp.transform.localScale = Vector3.one * 90f;
			}
			else
			{
				this.scenePvp.transform.localPosition = Vector3.zero;
				this.scenePvp.transform.localScale = Vector3.one;
				this.scenePvp.GetComponent<UISprite>().depth = 1;
			}
		}
	}

	public void ChangeScene(SceneDetailType type)
	{
		// Only PVENewbie and PVPGrandPrize switch the visuals; any other type leaves both objects
		// as they are.
		switch (type)
		{
		case SceneDetailType.PVENewbie:
			if (this.scenePvp != null)
			{
				this.scenePvp.SetActive(false);
			}
			this.sceneGo.SetActive(true);
			break;
		case SceneDetailType.PVPGrandPrize:
			if (this.scenePvp != null)
			{
				this.scenePvp.SetActive(true);
			}
			this.sceneGo.SetActive(false);
			break;
		}
	}

	public void SetInfo()
	{
		this.peopleNumLabel.text = GameCenter.GetRoomPlayerCount(this.type).ToString();
	}

	public void OnClick()
	{
		// Clicks act only when the entry's localScale is exactly one. PVENewbie, PVEMiddle and
		// PVEPro enter the game scene directly, while PVPGrandPrize goes through a ticket check.
		if ((this.type == SceneDetailType.PVENewbie || this.type == SceneDetailType.PVEMiddle) && base.transform.localScale == Vector3.one)
		{
			GameCenter.GotoGameScene(this.type);
		}
		else if (this.type == SceneDetailType.PVPGrandPrize && base.transform.localScale == Vector3.one)
		{
			GameCenter.CheckPKTicketInfo();
		}
		else if (this.type == SceneDetailType.PVEPro && base.transform.localScale == Vector3.one)
		{
			GameCenter.GotoGameScene(this.type);
		}
	}
}
