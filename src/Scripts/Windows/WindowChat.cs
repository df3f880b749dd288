/*
 * Handles chat input. The send button is enabled only for non-empty text, and the channel toggle
 * picks room chat (20 characters) or the world speaker (25 characters). onUserChat sends through
 * the matching GameCenter call and clears the field. Start fills the speaker cost and VIP
 * requirement sprites from the system settings, and disables channel switching when world speaking
 * is off.
 */
using UnityEngine;


public class WindowChat : MonoBehaviour {
	public UIInput		chatInputLabel;
	public UIButton		buttenSend;
	public UIToggle		channelTog;
	public UILabel		worldSpeakerCostLabel;
	public UISprite     RoomVipSp;
	public UISprite     WorldVipSp;
    public GameObject   selectChannelArrow;

	private ChatChannelType type;


	private void Start () {
		buttenSend.isEnabled = false;
		worldSpeakerCostLabel.text = GameCenter.NowSystemSetting.worldSpeakerCost.ToString();
		RoomVipSp.spriteName = "VIP" + GameCenter.NowSystemSetting.roomSpeakerVIP.ToString();
		WorldVipSp.spriteName = "VIP" + GameCenter.NowSystemSetting.worldSpeakerVIP.ToString();
		channelTog.enabled = GameCenter.NowSystemSetting.isWorldSpeakOn;
        selectChannelArrow.SetActive(GameCenter.NowSystemSetting.isWorldSpeakOn);
	}

	public void CorrectInput () {
		buttenSend.isEnabled = chatInputLabel.value.Length > 0;
	}

	public void SwitchChannelChange () {
		if (channelTog.value) {
			type = ChatChannelType.Room;
			chatInputLabel.characterLimit = 20;
			// Switching to room chat trims any text already longer than the new 20-character
			// limit.
			if (chatInputLabel.value.Length > 20) {
				chatInputLabel.value = chatInputLabel.value.Substring(0,20);
			}
        } else {
			type = ChatChannelType.World;
			chatInputLabel.characterLimit = 25;
        }

    }


	public void onUserChat () {
		switch (type) {
		case ChatChannelType.Room:
			GameCenter.onUserChat(chatInputLabel.value);
			break;
		case ChatChannelType.World:
			GameCenter.onUserUseWorldSpeaker(chatInputLabel.value);
			break;
		default:
			break;
		}
		chatInputLabel.value = string.Empty;
	}

}
