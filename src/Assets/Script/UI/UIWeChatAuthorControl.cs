/*
 * Drives the WeChat binding and authorization panels. Opening the official-account panel asks
 * GameCenter to start binding, and ResultForUserBindWeChat then replaces the loading indicator
 * with the bound or not-bound view. Closing resets the panel to loading for the next open.
 */
using UnityEngine;
using ZXing;
using ZXing.QrCode.Internal;

public class UIWeChatAuthorControl : MonoBehaviour {

    public GameObject weChatOfficialAccountHolder;
    public UILabel weChatBindCodeLabel;

    public GameObject weChatNotBindHolder;
    public GameObject weChatIsBindHolder;
    public GameObject weChatBindLoading;

    public GameObject weChatAuthorizationHolder;

	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenWeChatOfficialAccount()
    {
        weChatOfficialAccountHolder.SetActive(true);
        GameCenter.onUserBindWechat();
    }

    public void CloseWeChatOfficialAccount()
    {
        weChatIsBindHolder.SetActive(false);
        weChatNotBindHolder.SetActive(false);
        weChatBindLoading.SetActive(true);

        weChatOfficialAccountHolder.SetActive(false);
    }

    public void ResultForUserBindWeChat(string res)
    {
        weChatBindLoading.SetActive(false);
        // A result of "0" means the account is already bound; any other string is treated as the
        // bind code to display.
        if (res == "0")
        {
            weChatIsBindHolder.SetActive(true);
        }
        else
        {
            weChatNotBindHolder.SetActive(true);
            weChatBindCodeLabel.text = res;
        }
    }

    public void StartWeChatBind()
    {
        // The code shown in the label is copied to the clipboard before WeChat is opened, so the
        // user can paste it there.
        UniClipboard.SetText(weChatBindCodeLabel.text);
        GameCenter.onUserOpenWechat();
    }

    public void OpenWeChatAuthorization()
    {
        weChatAuthorizationHolder.SetActive(true);
    }

    public void CloseWeChatAuthorization()
    {
        weChatAuthorizationHolder.SetActive(false);
    }

    public void StartWeChatAuthor()
    {
        GameCenter.onUserOpenWechat();
    }
}
