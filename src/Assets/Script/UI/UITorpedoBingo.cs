/*
 * Shows a torpedo hit popup with the coin total and an optional bonus, and hides it after 6
 * seconds unless closeBingo hides it first.
 */
using UnityEngine;
using System.Collections;

public class UITorpedoBingo : MonoBehaviour {

    public GameObject holder;
    public UILabel coinLabel;
    public UILabel coinAddonLabel;
	// Use this for initialization
	void Start () {
	
	}
	
	public void showBingo(long coin,int coinAddon = 0)
    {
        holder.SetActive(true);
        coinLabel.text = coin.ToString();
        coinAddonLabel.text = "+"+coinAddon.ToString();
        // A zero bonus hides the "+0" label.
        coinAddonLabel.gameObject.SetActive(coinAddon != 0);
        // Each new hit restarts the 6-second timer; stopping by name works because the coroutine
        // is also started by name.
        StopCoroutine("hideBingo");
        StartCoroutine("hideBingo");
    }

    IEnumerator hideBingo()
    {
        yield return new WaitForSeconds(6f);
        holder.SetActive(false);
    }

    public void closeBingo()
    {
        StopAllCoroutines();
        holder.SetActive(false);
    }
}
