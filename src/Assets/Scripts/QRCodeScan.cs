/*
 * Shows and hides a scanning panel and reacts to decoded text from the controller's
 * onQRScanFinished event, which Start subscribes to. Text that starts with the expected prefix has
 * the prefix stripped, and the rest goes to the lobby as a bind code. Any other text resets the
 * controller so scanning goes on. Reset clears the result label, hides the reset button and shows
 * the scan line again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QRCodeScan : MonoBehaviour
{
    public QRCodeDecodeController e_qrController;
    public Text UiText;
    public GameObject resetBtn;
    public GameObject scanLineObj;

	public GameObject holder;

    // Use this for initialization
    void Start()
    {
        if (e_qrController != null)
        {
            // The handler is attached only when a controller is assigned; without one,
            // qrScanFinished never runs.
            e_qrController.onQRScanFinished += qrScanFinished;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

	public void OpenQRCode()
	{
		holder.gameObject.SetActive(true);
		// Resetting on every open keeps an earlier result from showing.
		Reset();
	}

	public void CloseQRCode()
	{
		holder.gameObject.SetActive(false);
	}

	public void OpenUrl()
	{
		Application.OpenURL("http://www.rules.example/sm3drule/pace.html");
	}

    void qrScanFinished(string dataText)
    {
        if (dataText.StartsWith("EVROTIX:"))
        {
			// For example, the prefix followed by 1234 yields the bind code 1234.
			string bind_code = dataText.Substring("EVROTIX:".Length);
            GameCenter.UILOBBY.QRcodeFinishResult(bind_code);
        }
        else
        {
            if (e_qrController != null)
            {
                // Text without the prefix is dropped and scanning restarts.
                e_qrController.Reset();
            }
        }
    }

    public void Reset()
    {
        if (e_qrController != null)
        {
            e_qrController.Reset();
        }

        if (UiText != null)
        {
            UiText.text = string.Empty;
        }

        if (resetBtn != null)
        {
            resetBtn.SetActive(false);
        }

        if (scanLineObj != null)
        {
            scanLineObj.SetActive(true);
        }
    }

}
