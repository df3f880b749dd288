/*
 * Draws one weapon-upgrade step: the gun tier sprite, the power value, the PvP bonus percentage,
 * the lock or unlocked state, and the price and gift. Prices are shown only when the step can be
 * upgraded now. Awake picks the database used for the tier thresholds.
 */
using UnityEngine;
using System;

public class UIUpgradeItem : MonoBehaviour
{
    public int index;

    public UISprite gunSp;

    public UILabel valueLabel;
    public UILabel pvpAddLabel;
    public UILabel coinLabel;
    public UILabel costLabel;

    public GameObject pvpHolder;
    public GameObject lockHolder;
    public GameObject costHolder;
    public GameObject giftHolder;
    public GameObject successHolder;

    public GameObject effect;

    public UIButton buttonUnlock;

    GameDatabase GD;
	// Use this for initialization
	void Awake () 
    {
        if(GameCenter.GD != null)
        {
            GD = GameCenter.GD;
        }
        else
        {
            // Falls back to loading the database asset when GameCenter has not set one yet.
            GD = Resources.Load("Database/GameDatabase") as GameDatabase;
        }
	}

    void Start()
    {

    }

    void Update () 
    {	
        
	}

    public void UpdateItem(WeaponUpgradeInfo info,bool canUpgrade, bool unlocked)
    {
        valueLabel.text = info.resultGunValue.ToString();

        // At or above the PVEPro scene's minimum gun value the sprite is Gun03, at or above
        // PVEMiddle's it is Gun02, and below both it is Gun01.
        gunSp.spriteName = info.resultGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue ? "Gun03" : info.resultGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue ? "Gun02" : "Gun01";
        // Values from 30 to 299 sit at y -40; all others sit at y -25.
        gunSp.transform.localPosition = new Vector3(0, info.resultGunValue >= 30 && info.resultGunValue <300 ? -40 : -25, 0);
        gunSp.MakePixelPerfect();

        if(info.pvpAddition > 0f)
        {
            pvpHolder.SetActive(true);
            float res = info.pvpAddition*100;
            // The addition is a fraction shown as a percentage: 0.125 becomes "12.5" and 0.5
            // becomes "50".
            pvpAddLabel.text = res.ToString(res.ToString().Contains(".") ? "f1" : "f0");
        }
        else
        {
            pvpHolder.SetActive(false);
        }
        // The unlock button stays disabled unless canUpgrade re-enables it below, whatever the
        // unlocked state.
        buttonUnlock.isEnabled = false;
        if (unlocked == true)
        {

            lockHolder.SetActive(false);
            successHolder.SetActive(true);
            costHolder.SetActive(false);

           
        }
        else
        {
            lockHolder.SetActive(true);
            successHolder.SetActive(false);
            costHolder.SetActive(true);
        }
        if (canUpgrade == true)
        {
            buttonUnlock.isEnabled = true;
            effect.SetActive(true);
            coinLabel.text = info.coinPrize.ToString();
            giftHolder.gameObject.SetActive(info.coinPrize > 0);
            costLabel.text = info.needDiamond.ToString();
            // A step that can be upgraded is drawn full size with its effect, while others are
            // hidden behind "???" at 90% scale.
            this.transform.localScale = Vector3.one * 1f;
        }
        else
        {
            effect.SetActive(false);
            coinLabel.text = "???";
            giftHolder.gameObject.SetActive(info.coinPrize > 0);
            costLabel.text = "???";
            this.transform.localScale = Vector3.one * 0.9f;
        }
    }
}
