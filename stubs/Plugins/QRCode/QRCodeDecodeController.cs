// Stand-in for the QR scanner plug-in's QRCodeDecodeController (a camera scanner built on ZXing): it raises
// onQRScanFinished with the text of the first code scanned, then waits for Reset before it takes another.
// There is no camera here: a caller hands it the scanned text with Scanned.
using UnityEngine;

public class QRCodeDecodeController : MonoBehaviour
{
	public delegate void QRScanFinished(string str);

	public event QRScanFinished onQRScanFinished;

	bool decoding = true;

	public void Reset() { decoding = true; }

	public void Scanned(string dataText)
	{
		if (!decoding) return;
		decoding = false;
		if (onQRScanFinished != null) onQRScanFinished(dataText);
	}
}
