/*
 * At Start, copies the customer-service texts from the current branch setting into five labels;
 * later changes to the setting aren't shown.
 */
using UnityEngine;

public class ServiceBranchControl : MonoBehaviour
{
    public UILabel webSiteLabel;
    public UILabel phone400Label;
    public UILabel qqLabel;
    public UILabel copyrightLabel;
    public UILabel companyLabel;
	// Use this for initialization
	void Start()
    {
        CustomServiceBranchSetting bs = GameCenter.NowBranchSetting.customServiceSetting;
        webSiteLabel.text = bs.webSite;
        phone400Label.text = bs.phone400;
        qqLabel.text = bs.qqNumber;
        copyrightLabel.text = bs.copyright;
        companyLabel.text = bs.companyName;
    }

	// Update is called once per frame
	void Update()
    {
	}
}
