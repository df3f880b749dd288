/*
 * Shows the PK result ranking panel and fills its rows, placing each prize info by its seq.
 */
using UnityEngine;

public class UIPKRankControl : MonoBehaviour {

    public GameObject holder;
    public UIPKRankItem[] items;
    public PKPrizeInfo[] nowInfos;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void openPKRank()
    {
        if (!holder.activeSelf)
        {
            holder.SetActive(true);
            // Only a hidden panel is opened, so repeated calls do not replay the 0.3 second
            // scale-up from a tenth of full size.
            iTween.ScaleFrom(holder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    public void closePKRank()
    {
        holder.SetActive(false);
    }

    public void UpdatePKRankItem(PKPrizeInfo[] infos)
    {
        nowInfos = infos;
        for (int i = 0; i < infos.Length; i++)
        {
            // seq is 1-based: seq 1 fills items[0], and every seq must fall within 1 to
            // items.Length.
            items[infos[i].seq - 1].UpdatePKRankItem(infos[i]);
        }
    }
}
