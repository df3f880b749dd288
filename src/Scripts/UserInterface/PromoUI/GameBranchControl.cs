/*
 * Sets up the in-game branch buttons once in Start from GameCenter settings. While the exchange
 * button is shown, it rewrites the voucher label every frame.
 */
using UnityEngine;

public class GameBranchControl : MonoBehaviour {


    public UIButton buttonBattery;
    public GameObject buttonExchange;
    public UILabel voucherCountLabel;
    // Use this for initialization
	void Start ()
    {
        int triple = GameCenter.NowSceneSkillLayout[SkillType.Triple]; 
        buttonBattery.isEnabled = GameCenter.NowSceneSkillLayout[SkillType.Triple] >= 0;
        buttonExchange.SetActive(GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange && !GameCenter.IsPvpGameScene());
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (buttonExchange.activeSelf)
        {
            // When voucher / 100000 is positive, the count is shown divided by 10000 with a unit
            // suffix.
            voucherCountLabel.text = GameCenter.NowUser.voucher / 100000 > 0 ? (GameCenter.NowUser.voucher / 10000).ToString()+"万" : GameCenter.NowUser.voucher.ToString();

        }

	}
}
