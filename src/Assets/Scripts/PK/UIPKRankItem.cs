/*
 * Fills one row of the PK result ranking from a prize info: fish icon, name, score, energy icon,
 * remaining HP as a percentage, row background and up to rewardItems.Length prizes.
 */
using UnityEngine;

public class UIPKRankItem : MonoBehaviour {
    public UISprite selfFish;
    public UILabel userNameLabel;
    public UISprite grooveSp;
    public UIItem[] rewardItems;
    public UILabel scoreLabel;
    public UISprite rankBgr;
    public UILabel hpLabel;
    public UIGrid grid;

    public PKPrizeInfo nowInfo;
    public int index;

	// Use this for initialization
	void Start () {
	
	}

    public void UpdatePKRankItem(PKPrizeInfo info)
    {
        nowInfo = info;
        selfFish.spriteName = GameCenter.PKPositionWithFishIdList[info.shipNum];
        userNameLabel.text = info.userName;
        // The result sound plays only when this row is index 1 and belongs to the current user.
        if (info.userId == GameCenter.NowUser.userId&&index==1)
        {
            SoundManager.getInstance().PlayPKGameResult(true);
        }
        scoreLabel.text = info.pkScore.ToString();
        grooveSp.gameObject.SetActive(true);
        grooveSp.spriteName = GameCenter.GD.pkEnergyIconList[info.groove];
        // HP is divided by the ship's pkHpMax and shown as a whole percent; 45 of 60 reads 75%.
        hpLabel.text = ((float)info.hp / GameCenter.ShipUserList[info.shipNum].pkHpMax * 100).ToString("f0")+"%";
        // The first background marks the row whose ship number matches the local user's ship
        // index.
        rankBgr.spriteName = GameCenter.ShipNowUserIndex == info.shipNum ? "rankingbg_01" : "rankingbg_02";

        for (int i = 0; i < rewardItems.Length;i++)
        {
            if(i<info.prizes.Length)
            {
                rewardItems[i].gameObject.SetActive(true);
                rewardItems[i].UpdateItem(info.prizes[i]);
            }
            else
            {
                rewardItems[i].gameObject.SetActive(false);
            }
        }
        grid.enabled = true;
    }
}
