/*
 * Arranges the scene buttons. CheckLayout uses the user's highest gun value to pick which scene
 * the first slot shows and which slots are tinted as locked. Update shrinks each slot according to
 * its horizontal world position.
 */
using UnityEngine;

public class UIDefaultSceneControl : MonoBehaviour {

	public UIScene[] scenes;
	
	private float offsetX;

	// Use this for initialization
	void Start () {
		CheckLayout ();
	}
	
	// Update is called once per frame
	void Update () {
		// Reads exactly three slots, so scenes needs at least three entries.
		for(int i = 0; i< 3;i++)
		{
			offsetX = scenes[i].transform.position.x;
			if (offsetX <= -0.95f || offsetX >= 0.95f)
			{
				scenes[i].transform.localScale = Vector3.one * 0.6f;
			}
			else if (offsetX >= 0 && offsetX < 0.95f)
			{
				// Scale falls linearly from 1 at x = 0 to 0.6 at x = 0.95, which meets the clamp
				// above; at x = 0.5 it is about 0.79.
				scenes[i].transform.localScale = Vector3.one * (1 - (0.42105263f * offsetX));
			}
			else if (offsetX <= 0 && offsetX > -0.95f)
			{
				scenes[i].transform.localScale = Vector3.one * (1 + (0.42105263f * offsetX));
			}
		}
	}
	
	public void CheckLayout()
	{
		if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo (SceneDetailType.PVEMiddle).minGunValue)
		{
			scenes [0].sceneSp.spriteName = "Buttonscenes3";
			scenes [0].sceneSp.MakePixelPerfect ();
			scenes [0].type = SceneDetailType.PVPGrandPrize;
			scenes [0].needGunValueLabel.gameObject.SetActive (false);
			scenes [0].peopleNumLabel.gameObject.SetActive (false);
			if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo (SceneDetailType.PVEPro).minGunValue)
			{
				scenes [1].sceneSp.color = Color.white;
				scenes [2].sceneSp.color = Color.white;
			}
			else
			{
				scenes [1].sceneSp.color = Color.white;
				scenes [2].sceneSp.color = Color.black;
			}
		}
		else
		{
			scenes [0].ChangeScene (SceneDetailType.PVENewbie);
			for(int i = 1;i<scenes.Length;i++)
			{
				scenes[i].sceneSp.color = Color.black;
			}
		}
	}
}
