/*
 * Runs the PK sign-up waiting screen. Start registers it with GameCenter, plays the waiting music,
 * colours the title by PK scene type, shows one player and starts a once-per-second tick. Each
 * tick animates trailing dots on the wait label. While fewer than three player slots are active,
 * each tick also has about a one-in-five chance of showing another. The arrow buttons cycle
 * through the tips with wrap-around.
 */
using System;
using UnityEngine;

public class UISignUpPK : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel waitLabel;
	public UIButton buttonCancel;
	public GameObject[] tips;
	public GameObject[] players;
	private int currentVipIndex;
	private int waitTime;
	public int index;

	private void Start()
	{
		GameCenter.UISIGNUPPK = this;
		SoundManager.getInstance().PlayPKWaitingBGM();
		this.titleLabel.text = GameCenter.NowPKSceneInfo.name;
		switch (GameCenter.NowPKSceneInfo.type)
		{
		case SceneDetailType.PKFree:
			// Only the bottom gradient colour changes; any other type keeps the prefab's colour.
			this.titleLabel.gradientBottom = new Color(0f, 0.7529412f, 1f, 1f);
			break;
		case SceneDetailType.PKNormal:
			this.titleLabel.gradientBottom = new Color(1f, 0f, 0f, 1f);
			break;
		case SceneDetailType.PKPro:
			this.titleLabel.gradientBottom = new Color(0.8627451f, 0f, 1f, 1f);
			break;
		}
		this.SetPlayers(1);
		base.InvokeRepeating("updateWaitText", 0f, 1f);
	}

	private void updateWaitText()
	{
		// Adds one dot on each of three ticks, then strips three characters on the fourth, cycling
		// through text, text., text.., text.... SetWaitText zeroes waitTime so the strip lines up
		// with newly set text.
		if (this.waitTime == 3)
		{
			this.waitTime = 0;
			this.waitLabel.text = this.waitLabel.text.Substring(0, this.waitLabel.text.Length - 3);
		}
		else
		{
			this.waitTime++;
			this.waitLabel.text += ".";
		}
		int playersCount = this.getPlayersCount();
		if (playersCount < 3)
		{
			// The integer Random.Range excludes 100, so num is 1..99, and num<20 hits 19 of those
			// 99 values.
			int num = UnityEngine.Random.Range(1, 100);
			if (num < 20)
			{
				this.SetPlayers(playersCount + 1);
			}
		}
	}

	public void SetWaitText(string text)
	{
		this.waitLabel.text = text;
		this.waitTime = 0;
	}

	public void clickLeftArrow()
	{
		if (this.currentVipIndex == 0)
		{
			this.currentVipIndex = this.tips.Length - 1;
		}
		else
		{
			this.currentVipIndex--;
		}
		this.updateTip(this.currentVipIndex);
	}

	public void clickLRightArrow()
	{
		if (this.currentVipIndex == this.tips.Length - 1)
		{
			this.currentVipIndex = 0;
		}
		else
		{
			this.currentVipIndex++;
		}
		this.updateTip(this.currentVipIndex);
	}

	/// <summary>
	/// Toggles only the entries whose state differs, leaving the chosen tip active and every other
	/// tip inactive.
	/// </summary>
	private void updateTip(int index)
	{
		for (int i = 0; i < this.tips.Length; i++)
		{
			if (this.tips[i].activeSelf != (i == index))
			{
				this.tips[i].SetActive(i == index);
			}
		}
	}

	public void SetPlayers(int count)
	{
		// A count of four disables the cancel button. The random ticks stop adding at three, so
		// only a call from elsewhere reaches four.
		if (count == 4)
		{
			this.buttonCancel.isEnabled = false;
		}
		for (int i = 0; i < this.players.Length; i++)
		{
			this.players[i].SetActive(i < count);
		}
	}

	/// <summary>
	/// The count of active player slots is the only record of how many players are shown.
	/// </summary>
	private int getPlayersCount()
	{
		int num = 0;
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].activeSelf)
			{
				num++;
			}
		}
		return num;
	}

	public void SetButtonCancelActive(bool active)
	{
	}

	public void CancelSignUp()
	{
		GameCenter.OnPKSignupCancel();
		SoundManager.getInstance().PlayLobbyBGM();
	}
}
