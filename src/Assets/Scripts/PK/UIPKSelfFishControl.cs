/*
 * Shows the player's own PK fish with a level label and a border prefab chosen by level, and tints
 * the fish black when it dies.
 */
using UnityEngine;

public class UIPKSelfFishControl : MonoBehaviour {

    public UISprite fishSp;
    public UILabel fishLvLabel;
    public GameObject fishLvBorder;
    public GameObject[] fishLvBorderResource;

    public void setDisplay(string fishSpName, int lv)
    {
        fishSp.spriteName = fishSpName;
        fishSp.MakePixelPerfect();
        fishLvLabel.text = "LV "+lv.ToString();

        Vector3 pos = fishLvBorder.transform.position;
        // The old border is replaced by a new instance at the same world position, parented here
        // with unit scale.
        DestroyImmediate(fishLvBorder);

        // Levels below 6 use prefab 0, 6 to 10 prefab 1, 11 to 15 prefab 2, and 16 and up prefab
        // 3; level 0 hides the border.
        int borderIndex = 0;
        if (lv >= 16)
        {
            borderIndex = 3;
        }
        else if (lv >= 11)
        {
            borderIndex = 2;
        }
        else if (lv >= 6)
        {
            borderIndex = 1;
        }
        fishLvBorder = Instantiate(fishLvBorderResource[borderIndex]) as GameObject;
        fishLvBorder.transform.position = pos;
        fishLvBorder.transform.parent = transform;
        fishLvBorder.transform.localScale = Vector3.one;
        fishLvBorder.SetActive(lv != 0);
    }

    public void setFishDead()
    {
        fishSp.color = Color.black;
    }
}
