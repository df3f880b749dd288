/*
 * Keeps one GameObject alive across scene loads and passes each string message, unchanged, to the
 * matching GameCenter handler. It covers general messages, Wechat, QQ and Fork authorization
 * results, and three kinds of payment results.
 */
using UnityEngine;
public class IntentControl : MonoBehaviour {
    



	void Start () {
        // Without this the object would be destroyed on the next scene load, and its handlers with
        // it.
        DontDestroyOnLoad(this.transform.gameObject);
	}

	void Update () {
	
	}

    public void OnMessage(string message) {
        GameCenter.OnBaseMessage(message);
    }

    public void OnMessageWechatAuth(string result) {
        GameCenter.UserOnWechatAuthResult(result);
    }

    public void OnMessageQQAuth(string result) {
        GameCenter.UserOnQQAuthResult(result);
    }

    public void OnMessageForkAuth(string result) {
        GameCenter.UserOnForkAuthResult(result);
    }

    public void OnMessagePayMoneyResult(string json) {
        GameCenter.UserOnPayMoneyResult(json);
    }

    public void OnMessageWebPayMoneyResult(string json) {
        GameCenter.UserOnWebPayMoneyResult(json);
    }
    public void OnMessageTencentPayMoneyResult(string json) {
        GameCenter.UserOnTencentPayMoneyResult(json);
    }


}
