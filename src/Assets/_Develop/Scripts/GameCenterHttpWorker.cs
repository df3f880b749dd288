/*
 * Sends HTTP requests identified by a ConnectionHTTPType and routes each reply or failure back
 * through a switch on that same type. StartHttpCall gets the URI and POST form from
 * GameCenterHttpHelper, packs them into a parameter dictionary and hands them to
 * GameCenterHttpClient, whose callbacks go to DealHttpResponse or DealHttpException. Replies are
 * parsed as typed JSON (JsonUtility), loose JSON (MiniJSON hashtables), XML, or a short text
 * format. The results go into GameCenter static state, saved preferences, the login and loading
 * workers and the UI. GameCenter.SystemConnectionStatus carries values across calls: fields
 * written before or during one request, such as the pay type or pay order, are read when a later
 * reply arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;
using System;

/// <summary>
/// Every member is static, so the class carries no per-instance state; the only stored value is the
/// onLoginNotice subscriber.
/// </summary>
public class GameCenterHttpWorker {
    /// <summary>
    /// Receives the raw, unparsed body of an EvroTixLoginNotice reply. When nothing is assigned the
    /// reply is dropped silently. Because the field is static, a handler stays attached until it is
    /// replaced or cleared.
    /// </summary>
    public static System.Action<string> onLoginNotice;

    /// <summary>
    /// Builds the request from the type alone and fires it without waiting. The outcome arrives
    /// later through DealHttpResponse or DealHttpException, each called with the same type. The
    /// timeout is passed through untouched under the TimeOut key.
    /// </summary>
    public static void StartHttpCall(ConnectionHTTPType type, int timeout = 5000) {
        bool isPost;
        // Starts as an empty dictionary, so a non-POST call still places a non-null, empty
        // PostData entry in the parameters.
        Dictionary<string, string> postData = new Dictionary<string, string>();
        Dictionary<GameCenterHttpClientParamType, System.Object> postParm = new Dictionary<GameCenterHttpClientParamType, object>();

        // The helper reports through isPost whether this type is a POST. Only then is a form
        // requested, so GET types never call GetHttpForm.
        string uri = GameCenterHttpHelper.GetHttpUri(type, out isPost);
        if (isPost) {
            postData = GameCenterHttpHelper.GetHttpForm(type);
        }
        postParm.Add(GameCenterHttpClientParamType.IsPost, isPost);
        postParm.Add(GameCenterHttpClientParamType.TimeOut, timeout);
        postParm.Add(GameCenterHttpClientParamType.PostData, postData);

        // Each lambda captures the type, so the reply or exception is routed to the switch case
        // for the request that produced it.
        GameCenterHttpClient.HttpCall(uri, (r) => {
            DealHttpResponse(type, r);
        }, (e) => {
            DealHttpException(type, e);
        }, postParm);
    }

    /// <summary>
    /// Each type is handled in its own case. A type with no case is only logged. Only the two XML
    /// cases catch their own exceptions; in the other cases a malformed body or a failed cast
    /// throws out of this method.
    /// </summary>
    public static void DealHttpResponse(ConnectionHTTPType type, string response) {
        Debug.Log("[GAMECENTER] [HTTPWORKER] type : " + type.ToString() + " @ " + response);
        switch (type) {
            case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
                // Typed JSON parse; status goes to the callback before the promotion texts are
                // rebuilt.
                HttpServerResponseUnionGoodsListResponse prarsedResponse = JsonUtility.FromJson<HttpServerResponseUnionGoodsListResponse>(response);
                GameCenter.onEvroTixUserChargeUnionGoodsStatus(prarsedResponse.status);
                // A fresh dictionary is created on every reply, so texts from an earlier reply
                // never linger. Position in the remark list picks the platform: element 0 goes to
                // Ali, element 1 to WeChat, later elements are ignored. Null or empty elements are
                // skipped. For example, a list of "", "x" gives only WeChat "（x）" and no Ali
                // entry.
                GameCenter.EvroTixMarketPromotionDesc = new Dictionary<ChargePlatType, string>();
                string[] descs = Zalretec.Base.GetListFromString(prarsedResponse.remark, ',');
                if (descs.Length > 0) {
                    for (int i = 0; i < descs.Length; i++) {
                        if (descs[i] != null && descs[i] != string.Empty) {
                            switch (i) {
                                case 0:
                                    GameCenter.EvroTixMarketPromotionDesc.Add(ChargePlatType.Ali, "（" + descs[i] + "）");
                                    break;
                                case 1:
                                    GameCenter.EvroTixMarketPromotionDesc.Add(ChargePlatType.WeChat, "（" + descs[i] + "）");
                                    break;
                            }
                        }
                    }
                }
                break;
            case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
                // A MiniJSON hashtable reply; code 0 means the order was created and "data" holds
                // its fields.
                System.Collections.Hashtable mcatGameSvrInfoPrarsedResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                int mcatGameSvrInfoStatusCode = System.Convert.ToInt32(mcatGameSvrInfoPrarsedResponse["code"]);
                if (mcatGameSvrInfoStatusCode == 0) {
                    System.Collections.Hashtable mcatGameSvrInfos = (System.Collections.Hashtable)mcatGameSvrInfoPrarsedResponse["data"];
                    string orderId = (string)mcatGameSvrInfos["orderid"];
                    // The value is looked up by this exact key string, so the lookup must match
                    // the server's field name character for character.
                    string url = (string)mcatGameSvrInfos["retun_url"];
                    int coin = System.Convert.ToInt32(mcatGameSvrInfos["coin"]);
                    int rmb = System.Convert.ToInt32(mcatGameSvrInfos["rmb"]);
                    // The amount and buy type are recorded in shared status before the pay-type
                    // dispatch below.
                    GameCenter.SystemConnectionStatus.storePayMoney = rmb;
                    GameCenter.SystemConnectionStatus.storePayBuyType = 1;
                    // The pay type is read from shared status rather than from the reply, so it
                    // must already hold the method chosen for this order.
                    UnionGoodsPayType payType = (UnionGoodsPayType)GameCenter.SystemConnectionStatus.storePayType;
                    switch (payType) {
                        case UnionGoodsPayType.Alipay:
                            // For Alipay the order is serialized with a null sign and passed as
                            // JSON text along with the order id.
                            AndroidTransWeChatAuthLocalPayInfo aliPayInfo = new AndroidTransWeChatAuthLocalPayInfo(orderId, rmb, coin, url, null);
                            string progger = JsonUtility.ToJson(aliPayInfo);
                            Debug.Log("[GAMECENTER] [HTTPWORKER] Union Goods Ali Pay Order : " + ((int)payType) + " :: Ali :" + progger);
                            GameCenter.onEvroTixUserChargeMoneyAli(orderId, progger);
                            break;
                        case UnionGoodsPayType.Wechat:
                            // WeChat reports the order to the game server and then registers an
                            // order check. The amount is passed multiplied by 100, so rmb 6 gives
                            // 600.
                            GameCenter.POST.MsgOut(NetMessageType.EvroTixOrder, rmb, "1", orderId, "4");
                            GameCenter.onCheckOrderFail(orderId, null, rmb * 100, 4);
                            break;
                        case UnionGoodsPayType.HeepayWechat:
                            // The Heepay order object lives in shared status, so it stays
                            // reachable after this call returns. It is filled field by field from
                            // the reply plus fixed values.
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo = new AndroidTransWeChatHeePayOrderInfo();
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_bill_id = orderId;
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_bill_time = (string)mcatGameSvrInfos["bill_time"];
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_id = "YOUR_HEEPAY_AGENT_ID";
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_name = "金币" + coin.ToString();
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_note = "星海金币";
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_num = "1";
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.notify_url = url;
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.pay_amt = rmb.ToString();
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.pay_type = "30";
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.remark = orderId;
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.return_url = url;
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.user_ip = (string)mcatGameSvrInfos["ip"];
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.version = "2";
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.sign = (string)mcatGameSvrInfos["sign"];
                            // Fixed JSON literal used as the meta option; it is logged before
                            // encoding.
                            string optJson = "[{\"s\":\"Android\",\"n\":\"星海3D捕鱼\",\"id\":\"com.example.fish3d\"},{\"s\":\"IOS\",\"n\":\"\",\"id\":\"\"}]";

                            Debug.Log("[GAMECENTER] [HTTPWORKER] Heepay Meta Option:" + optJson);
                            // The UTF-8 bytes are converted to code page 936, turned back into a
                            // string, Base64-encoded with that code page, and only then
                            // URL-escaped. Escaping last keeps Base64 characters such as '+', '/'
                            // and '=' intact in the URL.
                            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(optJson);
                            bytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.GetEncoding(936), bytes);
                            string u8ToGbk = System.Text.Encoding.GetEncoding(936).GetString(bytes);
                            GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.meta_option = WWW.EscapeURL(Zalretec.EncryptTool.Base64Encrypt(u8ToGbk, 936));

                            // Serialized only after meta_option is set, so the JSON handed on
                            // includes it.
                            string hpPayInfo = JsonUtility.ToJson(GameCenter.SystemConnectionStatus.storeHeepayOrderInfo);
                            Debug.Log("[GAMECENTER] [HTTPWORKER] Union Goods Heepay Pay Order :" + hpPayInfo);
                            GameCenter.onEvroTixUserChargeMoneyWeChatHeePay(orderId, hpPayInfo);
                            break;
                        case UnionGoodsPayType.IosIAP:
                            // The order id is stored for the iOS purchase; the EvroTixIosPayMoney
                            // case reads it back from storePayOrder.
                            GameCenter.SystemConnectionStatus.storePayOrder = orderId;
                            GameCenter.onEvroTixUserChargeMoneyIos(orderId);
                            break;
                        default:
                            // Every pay type without its own case lands here. The sign is copied
                            // only for Vivo and AliPlatform, and Vivo also puts the coin count
                            // into body. All other types are sent with a null sign.
                            AndroidTransWeChatAuthLocalPayInfo forkPayInfo = new AndroidTransWeChatAuthLocalPayInfo(orderId, rmb, coin, url, null);
                            GameCenter.SystemConnectionStatus.storePayOrder = orderId;
                            if (payType == UnionGoodsPayType.Vivo) {
                                forkPayInfo.body = coin.ToString();
                                forkPayInfo.sign = (string)mcatGameSvrInfos["sign"];
                            }
                            if (payType == UnionGoodsPayType.AliPlatform) {
                                forkPayInfo.sign = (string)mcatGameSvrInfos["sign"];
                            }
                            string forkAlipayInfo = JsonUtility.ToJson(forkPayInfo);
                            Debug.Log("[GAMECENTER] [HTTPWORKER] Union Goods Fork Pay Order  :" + forkAlipayInfo);
                            GameCenter.onEvroTixUserChargeMoneyFork(orderId, forkAlipayInfo);
                            //腾讯充值需要后台url
                            if (payType == UnionGoodsPayType.Midas) {
                                // Runs after the fork call and stores the reply URL under this
                                // setting key, overwriting any earlier value.
                                GameCenter.NowBranchSetting.SetServerSetting("TencentRechargeUrl", url);
                            }
                            break;
                    }
                } else {
                    // A nonzero code shows the server's "msg" text as an error for the order
                    // request.
                    string msg = (string)mcatGameSvrInfoPrarsedResponse["msg"];
                    GameCenter.UserOnErrorRespones(ConnectionHTTPType.EvroTixUnionGoodsGetOrder, msg);
                }
                break;
            case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
                System.Collections.Hashtable statusUnionGoodsGetPrarsedResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                string getBindPhone = (string)statusUnionGoodsGetPrarsedResponse["phonenum"];
                int bindStatus = System.Convert.ToInt32(statusUnionGoodsGetPrarsedResponse["bind"]);
                // Any nonzero bind value counts as bound; only 0 means not bound.
                bool isBinded = (bindStatus == 0) ? false : true;
                // Keeps the number from index 7 on behind seven asterisks. An 11-digit number
                // "13812345678" becomes "*******5678". A bound number shorter than seven
                // characters makes Substring throw. Unbound accounts show a fixed mask.
                string getPhoneNumberBegin = isBinded ? "*******" + getBindPhone.Substring(7) : "***********";
                GameCenter.WINDOW.OnRefreshSpecial(WindowType.BindPhoneWindow, isBinded, getPhoneNumberBegin);
                break;
            case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
                string sendPhoneCodeResult;
                // The success flag is ignored here. The window is notified, loading ends and the
                // message is shown, whatever the outcome.
                dealServerSimpleResponse(response, out sendPhoneCodeResult);
                GameCenter.WINDOW.SendPhoneCodeForBindResult();
                GameCenter.WINDOW.LoadingEnd();
                GameCenter.UserOnErrorRespones(type, sendPhoneCodeResult);
                break;
            case ConnectionHTTPType.EvroTixBindPhone:
                System.Collections.Hashtable bindPhonePrarsedResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                // The server's content text is shown whatever the result. The (bool) cast needs
                // "result" to be a JSON boolean, or it throws.
                string bindPhoneResponseText = (string)bindPhonePrarsedResponse["content"];
                bool bindPhoneResult = (bool)bindPhonePrarsedResponse["result"];
                GameCenter.UserOnErrorRespones(ConnectionHTTPType.EvroTixBindPhone, bindPhoneResponseText);
                GameCenter.WINDOW.BindPhoneResult(bindPhoneResult);
                break;
            case ConnectionHTTPType.EvroTixModifyLoginPassword:
                string modifyPasswordResultTemp;
                // On success the new password stored in shared status goes to the game server
                // first. Then the finish trigger, the success notice, and finally the locally
                // saved credentials are rewritten, but only when the user chose to store them.
                bool isSuccess = dealServerSimpleResponse(response, out modifyPasswordResultTemp);
                GameCenter.UserOnErrorRespones(type, modifyPasswordResultTemp);
                if (isSuccess) {
                    GameCenter.POST.MsgOut(NetMessageType.EvroTixUpdatePassword, GameCenter.SystemConnectionStatus.storeNewUserPass);
                    GameCenter.SystemConnectionStatus.triggerFinishModifyLoginPassword();
                    GameCenter.UserOnErrorRespones(NetMessageType.ModifyLoginPass, ErrorDefine.SUCCESS, false);
                    if (GameCenter.LocalUserInfo.isStoreUserInfo) {
                        GameCenter.LocalUserInfo.updateInfo(GameCenter.SystemConnectionStatus.storeUserInfo.userName, GameCenter.SystemConnectionStatus.storeUserInfo.userPass, true);
                    }
                }
                break;
            case ConnectionHTTPType.EvroTixModifySceondPassword:
                string modifyScPasswordResultTemp;
                // The second-password change only adds a success notice, reusing the
                // ModifyLoginPass message type.
                bool isModifyScSuccess = dealServerSimpleResponse(response, out modifyScPasswordResultTemp);
                GameCenter.UserOnErrorRespones(type, modifyScPasswordResultTemp);
                if (isModifyScSuccess) {
                    GameCenter.UserOnErrorRespones(NetMessageType.ModifyLoginPass, ErrorDefine.SUCCESS, false);
                }
                break;
            case ConnectionHTTPType.EvroTixLoginNotice:
                if (onLoginNotice != null) {
                    onLoginNotice.Invoke(response);
                }
                break;
            case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
                string sendSmsPhoneCodeResult;
                dealServerSimpleResponse(response, out sendSmsPhoneCodeResult);
                GameCenter.UserOnErrorRespones(type, sendSmsPhoneCodeResult);
                break;
            // Login and LoginPC replies share one parser; only their request differs.
            case ConnectionHTTPType.Login:
                dealLoginResult(response);
                break;
            case ConnectionHTTPType.LoginPC:
                dealLoginResult(response);
                break;
            case ConnectionHTTPType.EvroTixIosPayMoney:
                // Code 0 confirms the purchase: a success text, then EvroTixBuy with the stored
                // order and transaction id. Both must already be in shared status. A failure is
                // reported under the EvroTixGetPayOrder type, not this one.
                HttpServerCodeMsgRespones iosPayMoneyRespones = JsonUtility.FromJson<HttpServerCodeMsgRespones>(response);
                if (iosPayMoneyRespones.code == 0) {
                    Debug.Log("[GAMECENTER] [HTTPWORKER] EvroTixIosPayMoney Fishished Passed!");
                    GameCenter.UserOnErrorRespones(NetMessageType.Buy, GameCenter.DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE));
                    GameCenter.POST.MsgOut(NetMessageType.EvroTixBuy, GameCenter.SystemConnectionStatus.storePayOrder, GameCenter.SystemConnectionStatus.storeTransctionId);
                } else {
                    GameCenter.UserOnErrorRespones(ConnectionHTTPType.EvroTixGetPayOrder, iosPayMoneyRespones.msg);
                }
                break;
            case ConnectionHTTPType.EvroTixTencentPayMoney:
                // The result carries the stored pay order plus the server code and message. Code
                // -2 goes to the recharge path instead of being reported. Every other code, 0
                // included, is passed on as the pay result.
                System.Collections.Hashtable tencentPayStatusPrarsedResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                int tencentPayStatusCode = System.Convert.ToInt32(tencentPayStatusPrarsedResponse["code"]);
                string tencentPayStatusMessage = (string)tencentPayStatusPrarsedResponse["msg"];
                AndroidTransActionResult tencentPayResult;
                tencentPayResult = new AndroidTransActionResult();
                tencentPayResult.payOrder = GameCenter.SystemConnectionStatus.storePayOrder;
                tencentPayResult.result = tencentPayStatusCode;
                tencentPayResult.errorText = tencentPayStatusMessage;
                if (tencentPayStatusCode == -2) {
                    GameCenter.UserOnTencentPayMoneyRecharge();
                } else {
                    GameCenter.UserOnPayMoneyResult(tencentPayResult);
                }
                break;
            case ConnectionHTTPType.SollaRenGetAuth:
                // On status 0 the URL opens outside the app and the token is stored before
                // StartQueryAuth runs. Any other status is shown as an auth failure, with the
                // login button left usable.
                System.Collections.Hashtable getAuthResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                string url0 = (string)getAuthResponse["url"];
                string token0 = (string)getAuthResponse["token"];
                int status = System.Convert.ToInt32(getAuthResponse["status"]);
                if (status == 0) {
                    Application.OpenURL(url0);
                    GameCenter.SystemConnectionStatus.actionSollaRenQueryAuth(token0);
                    GameCenterLoginWorker.StartQueryAuth();
                } else {
                    GameCenter.UserOnErrorRespones(NetMessageType.Login, ErrorDefine.LOGIN_AUTH_FAIL, true);
                }
                break;
            case ConnectionHTTPType.SollaRenQueryAuth:
                System.Collections.Hashtable queryAuthResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                // Status 0 completes auth. Status -3 fails without an error message. Any other
                // status shows an error and fails with the second flag set: -101 maps to
                // LOGIN_AUTH_FAIL, -5 to LOGIN_AUTH_TIMEOUT, and anything else to SYSTEM.
                int status1 = System.Convert.ToInt32(queryAuthResponse["status"]);
                if (status1 == 0) {
                    System.Collections.Hashtable pobj = (System.Collections.Hashtable)(queryAuthResponse["obj"]);
                    string accessToken = (string)pobj["accessToken"];
                    int expiresIn = System.Convert.ToInt32(pobj["expiresIn"]);
                    string nickname = (string)pobj["nickName"];
                    string platUniqueId = (string)pobj["platUniqueId"];
                    // Expiry is local time now plus expiresIn seconds, so 7200 means two hours
                    // from receipt. It is stored as DateTime.ToString text, whose format follows
                    // the current culture.
                    DateTime exp = System.DateTime.Now.AddSeconds(expiresIn);
                    // The platform type comes from shared status, not from the reply.
                    LocalAuthInfo authInfo = new LocalAuthInfo((int)GameCenter.SystemConnectionStatus.storePlatType, platUniqueId, accessToken, exp.ToString(), nickname);
                    GameCenter.GotSollaRenAuthLogin(authInfo);
                    GameCenter.SystemConnectionStatus.actionSollaRenAuthLogin(authInfo);
                    GameCenterLoginWorker.OnAuthAuthorized();
                } else if (status1 == -3) {
                    GameCenterLoginWorker.OnAuthAuthorizedFail(true, false);
                } else {
                    ErrorDefine errorType = ErrorDefine.SYSTEM;
                    switch (status1) {
                        case -101:
                            errorType = ErrorDefine.LOGIN_AUTH_FAIL;
                            break;
                        case -5:
                            errorType = ErrorDefine.LOGIN_AUTH_TIMEOUT;
                            break;
                    }
                    GameCenter.UserOnErrorRespones(NetMessageType.Login, errorType, true);
                    GameCenterLoginWorker.OnAuthAuthorizedFail(false, true);
                }
                break;
            case ConnectionHTTPType.SollaRenGetGoodsList:
                // Each server goods entry is wrapped as a UnionGoodsInfo. ToArray is called twice,
                // so the Android and iOS lists get separate arrays with the same contents. The
                // callback fires only after both are set.
                HttpServerResponseSollaRenGoodsListResponse sollarenGoodsPrarsedResponse = JsonUtility.FromJson<HttpServerResponseSollaRenGoodsListResponse>(response);
                List<UnionGoodsInfo> yickList = new List<UnionGoodsInfo>();
                foreach (HttpServerResponseSollaRenGoodsListGoods item in sollarenGoodsPrarsedResponse.goods) {
                    UnionGoodsInfo unionGoodsInfo = new UnionGoodsInfo(item);
                    yickList.Add(unionGoodsInfo);
                }
                GameCenter.NowBranchSetting.androidGoodsList = yickList.ToArray();
                GameCenter.NowBranchSetting.iosGeneralGoodsList = yickList.ToArray();
                GameCenter.onEvroTixUserChargeUnionGoodsGotGoods();
                break;
            case ConnectionHTTPType.SollaRenGetPayOrder:
                System.Collections.Hashtable getPayPrarsedResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                // Status 0 means an order exists. A missing "paytype" becomes "501". int.Parse
                // throws on a non-numeric value. The order is reported and registered for
                // checking, with the amount times 100, before the pay type is dispatched.
                int getPayStatus = System.Convert.ToInt32(getPayPrarsedResponse["status"]);
                if (getPayStatus == 0) {
                    string payType = (string)getPayPrarsedResponse["paytype"];
                    if (payType == null) payType = "501";
                    int payType_i = int.Parse(payType);
                    string orderId = (string)getPayPrarsedResponse["outTradeNo"];
                    string payUrl = (string)getPayPrarsedResponse["url"];
                    int money = System.Convert.ToInt32(getPayPrarsedResponse["rmb"]);
                    int coin = System.Convert.ToInt32(getPayPrarsedResponse["coin"]);
                    string sign = (string)getPayPrarsedResponse["sign"];
                    AndroidTransWeChatAuthLocalPayInfo forkPayInfo = new AndroidTransWeChatAuthLocalPayInfo(orderId, money, coin, payUrl, sign);
                    GameCenter.POST.MsgOut(NetMessageType.EvroTixOrder, money, "1", orderId, payType);
                    GameCenter.onCheckOrderFail(orderId, null, money * 100, payType_i);
                    // Only 501 (open URL), 503, 500 (iOS, with the order stored) and 504 start a
                    // payment. Any other code stops after the order report above.
                    switch (payType) {
                        case "501":
                            Application.OpenURL(payUrl);
                            break;
                        case "503":
                            GameCenter.onSollaRenChargeMoneyWIFI(JsonUtility.ToJson(forkPayInfo));
                            break;
                        case "500":
                            GameCenter.SystemConnectionStatus.storePayOrder = orderId;
                            GameCenter.onSollaRenUserChargeMoneyIos(orderId);
                            break;
                        case "504":
                            GameCenter.onSollaRenUserChargeMoneyAli(JsonUtility.ToJson(forkPayInfo));
                            break;
                    }
                } else {
                    // Failure text comes from "desc" here, not "msg". Loading is ended so the UI
                    // does not stay blocked.
                    string msg = (string)getPayPrarsedResponse["desc"];
                    GameCenter.UserOnErrorRespones(NetMessageType.SollaRenBuy, msg);
                    GameCenter.WINDOW.LoadingEnd();
                }
                break;
            case ConnectionHTTPType.GetOnlineSetting:
                // Keys are applied one after another inside one try. An exception midway keeps
                // everything already applied and skips the rest. The EvroTix done-callback sits
                // outside the try, so it runs either way.
                try {
                    System.Xml.XmlDocument settingXmlDoc = new System.Xml.XmlDocument();
                    settingXmlDoc.LoadXml(response);

                    // The null default tells a missing attribute apart from an empty one. The boss
                    // list is parsed and its raw string saved to prefs.
                    string newBossFishListString = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.NewBossComingList, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get bosscominglist JSON:: " + newBossFishListString);
                    GameCenter.NewBossFishList = Zalretec.Base.GetListFromString(newBossFishListString, ',', '|');
                    GameCenter.SavePrefsSettings(PrefsSettingKey.NewBossComingList, newBossFishListString);

                    string giftString = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.NewbeeGift, null);
                    // Gifts are comma-separated "id|count" pairs: "a|2,b|5" gives (a,2) and (b,5).
                    // An item without '|' after its first character is skipped. A bad count makes
                    // int.Parse throw and ends the whole try.
                    if (giftString != null) {
                        string[] gifts;
                        if (giftString.IndexOf(",") > 0) {
                            gifts = giftString.Split(',');
                        } else {
                            gifts = new string[] { giftString };
                        }
                        List<IdWithCount> giftList = new List<IdWithCount>();
                        foreach (string item in gifts) {
                            if (item.IndexOf("|") > 0) {
                                string[] giftDetail = item.Split('|');
                                giftList.Add(new IdWithCount(giftDetail[0], int.Parse(giftDetail[1])));
                            }
                        }
                        GameCenter.NewbeeGiftList = giftList.ToArray();

                        // The array is wrapped in LocalItemList because JsonUtility cannot
                        // serialize a bare top-level array.
                        LocalItemList localItemList;
                        localItemList = new LocalItemList();
                        localItemList.list = GameCenter.NewbeeGiftList;

                        GameCenter.SavePrefsSettings(PrefsSettingKey.NewbeeGiftList, JsonUtility.ToJson(localItemList));
                    }

                    // On Sollaren, each "scene|value" pair turns a robot switch for that scene
                    // type on when the value is 1 and off otherwise. The version handler below
                    // parses the same key the same way.
                    if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) {
                        string robotSetting = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.RobotSystemSetting, string.Empty);
                        Dictionary<string, int> robotKv = Zalretec.Base.GetListFromString(robotSetting, ',', '|');
                        if (robotKv.Count > 0) {
                            foreach (KeyValuePair<string, int> item in robotKv) {
                                GameCenter.RobotSwithList.Add((SceneDetailType)int.Parse(item.Key), item.Value == 1);
                            }
                        }
                    }

                    // The debug flag skips every remaining data table, leaving whatever
                    // GameCenter.GD already holds.
                    if (!GameCenter.DEBUG.DonotUpdateUserDatabase) {
                        string pvpMatchMapString = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.SettingPvpInfoes, null);
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get PVP Info JSON:: " + pvpMatchMapString);
                        if (pvpMatchMapString != null) {
                            GameCenter.GD.SetPvpInfo(pvpMatchMapString);
                            GameCenter.SavePrefsSettings(PrefsSettingKey.PvpInfoJSON, pvpMatchMapString);
                        }

                        string lotteryString = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.SettingLotteryInfoes, null);
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get Lottery Info JSON:: " + lotteryString);
                        if (lotteryString != null) {
                            GameCenter.GD.SetLotteryInfo(lotteryString);
                            GameCenter.SavePrefsSettings(PrefsSettingKey.LotteryInfoJSON, lotteryString);
                        }

                        string batteryUpgradeInfoString = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.SettingBatteryUpgradeInfoes, null);
                        batteryUpgradeInfoString = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.SettingBatteryUpgradeInfoesPC, null);
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get Battery Upgrade Info JSON:: " + batteryUpgradeInfoString);
                        if (batteryUpgradeInfoString != null) {
                            GameCenter.GD.SetBatteryUpgradeInfo(batteryUpgradeInfoString);
                            GameCenter.SavePrefsSettings(PrefsSettingKey.BatteryUpgradeInfoJSON, batteryUpgradeInfoString);
                        }

                        // User-level data is applied only outside the Sollaren branch.
                        if (!GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) {
                            string ulvlString = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.UserLevelInfoes, null);
                            if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get User Level Info JSON:: " + ulvlString);
                            if (ulvlString != null) {
                                GameCenter.GD.SetUserLevelInfo(ulvlString);
                                GameCenter.SavePrefsSettings(PrefsSettingKey.UserLevelInfoJSON, ulvlString);
                            }
                        }

                        string vipString = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.VipInfoes, null);
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get VIP Info JSON:: " + vipString);
                        if (vipString != null) {
                            GameCenter.GD.SetVipInfo(vipString);
                            GameCenter.SavePrefsSettings(PrefsSettingKey.VipInfoJSON, vipString);
                        }

                        // The current value is the default, so a missing key changes nothing.
                        // Prefs are written only when the value differs. The branch setting is
                        // refreshed in every case.
                        int preDiamondCostCoin = int.Parse(GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.SettingPreDiamondCostCoin, GameCenter.PreDiamondCostCoin.ToString()));
                        if (preDiamondCostCoin != GameCenter.PreDiamondCostCoin) {
                            GameCenter.SavePrefsSettings(PrefsSettingKey.PreDiamondCostCoin, preDiamondCostCoin);
                            GameCenter.PreDiamondCostCoin = preDiamondCostCoin;
                            if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Set Prefs Setting For PrefsSettingKey.PreDiamondCostCoin :: " + preDiamondCostCoin);
                        }
                        GameCenter.NowBranchSetting.SetPreDiamondCostCoin(GameCenter.PreDiamondCostCoin);

                        string itmService = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.ItemInfoList, null);
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get Item Info JSON:: " + itmService);
                        if (itmService != null) {
                            // The parsed item list is checked against iosNowVersion read as an
                            // integer; a non-numeric version throws here.
                            GameCenter.GD.itemInfoes = Zalretec.Base.GetListFromArray<ItemInfo>(JsonUtility.FromJson<ItemInfoList>(itmService).list);
                            GameCenter.GD.CheckItemInfoList(int.Parse(GameCenter.NowBranchSetting.iosNowVersion));
                            GameCenter.SavePrefsSettings(PrefsSettingKey.ItemInfoList, itmService);
                        }

                        string weaponViewInfoService = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.WeaponViewInfoList, null);
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get Weapon View Info JSON:: " + weaponViewInfoService);
                        if (weaponViewInfoService != null) {
                            GameCenter.GD.weaponViewInfoes = JsonUtility.FromJson<WeaponViewInfoList>(weaponViewInfoService).list;
                            GameCenter.SavePrefsSettings(PrefsSettingKey.WeaponViewInfoList, weaponViewInfoService);
                        }

                        string pkSkillInfoService = GameCenter.GetXmlDocAttribute(settingXmlDoc, XMLSettingKey.PKSkillInfoList, null);
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Get PK Skill Info JSON:: " + pkSkillInfoService);
                        if (pkSkillInfoService != null) {
                            GameCenter.GD.pkSkillInfoes = JsonUtility.FromJson<PKSkillInfoList>(pkSkillInfoService).list;
                            GameCenter.SavePrefsSettings(PrefsSettingKey.PKSkillInfoList, pkSkillInfoService);
                        }

                    } //DonotUpdateUserDatabase
                } catch (System.Exception ex) {
                    Debug.Log("[GAMECENTER] [HTTPWORKER] Get Settings Fail : " + ex.ToString());
                }

                // Outside the try, so the EvroTix loading flow continues even when the settings
                // XML fails to parse.
                if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
                    GameCenterLoadingWorker.onCheckSettingDone();
                }
                break;
            case ConnectionHTTPType.GetOnlineVersion:
                try {
                    System.Xml.XmlDocument versionXmlDoc = new System.Xml.XmlDocument();
                    versionXmlDoc.LoadXml(response);

                    // Falls back to a fixed domain when the attribute is missing, and the result
                    // is saved either way.
                    GameCenter.MainDomainName = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.Domain, "example");
                    GameCenter.SavePrefsSettings(PrefsSettingKey.MainDomain, GameCenter.MainDomainName);
                    // 私服盒子 关注微信公众账号　设置
                    GameCenter.NowBranchSetting.lobbySetting.bagBoxBottomText = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.WechatPublicService,
                        "关注微信公众账号 demogame 可绑定微信");
                    // 关注微信公众账号　设置保存
                    GameCenter.SavePrefsSettings(PrefsSettingKey.WechatPublicService, GameCenter.NowBranchSetting.lobbySetting.bagBoxBottomText);

                    // Uses the overload of GetXmlDocAttribute that takes a bool default.
                    GameCenter.IsActiveLoginNotice = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.ActiveLoginNotice, true);
                    GameCenter.NowDailyDialInterface = int.Parse(GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.DailyDialInterface, "0"));
                    // 冰冻吃币需求
                    GameCenter.NowBranchSetting.systemSetting.maxFrozeGunValue = int.Parse(GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.FrozenGunValue, "0"));
                    GameCenter.IsWorldSpeakInLobby = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.AllowSystemBroadcastInLobby, false);
                    GameCenter.SavePrefsSettings(PrefsSettingKey.AllowSystemBroadcastInLobby, GameCenter.IsWorldSpeakInLobby);
                    GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.OpenMasterI, true);
                    GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.OpenMasterII, false);
                    GameCenter.NowBranchSetting.lobbySetting.isShowingMiniGame = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.MiniGame, true);
                    GameCenter.NowBranchSetting.lobbySetting.isShowingBank = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.ShowBank, true);
                    // The default is the current cooldown, so a missing key keeps it.
                    GameCenter.GS.BankCoolDownDuration = int.Parse(GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.BankCoolDownDuration, GameCenter.GS.BankCoolDownDuration.ToString()));
                    GameCenter.NowBranchSetting.lobbySetting.isShowingEventBox = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.EventBox, false);
                    GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.ItemExchange, false);
                    GameCenter.NowLoginInterfaceSetting.isActiveWeixinLogin = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.WeixinLogin, true);
                    GameCenter.NowLoginInterfaceSetting.isActiveQQLogin = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.QQLogin, true);
                    GameCenter.NowLoginInterfaceSetting.isActiveFastRegister = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.FastRegister, true);
                    GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.NormalRegister, true);

                    // Only EvroTix public servers take addresses from this file. The "NULL"
                    // default marks a missing login address. Empty backup or game-server lists
                    // leave the current ones in place. The address list is saved even when nothing
                    // changed.
                    if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.NowBranchSetting.activeServerType == BranchServerType.PublicServer) {
                        string loginServerUrl = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.PublicLoginServerAddress, "NULL");
                        if (loginServerUrl != "NULL") {
                            GameCenter.NowBranchSetting.SetServerProvideLoginServerAddress(loginServerUrl);
                        }
                        string[] loginServerBackupUrl = GameCenter.GetXmlDocAttributeList(versionXmlDoc, XMLSettingKey.PublicLoginServerBackupAddress);
                        if (loginServerBackupUrl.Length > 0) {
                            GameCenter.NowBranchSetting.SetServerProvideLoginServerBackupAddress(loginServerBackupUrl);
                        }
                        string[] serverUrl = GameCenter.GetXmlDocAttributeList(versionXmlDoc, XMLSettingKey.PublicGameServerAddress);
                        if (serverUrl.Length > 0) {
                            GameCenter.NowBranchSetting.SetGameServerAddress(serverUrl);
                            // Retries are one more than the address count, so 3 addresses allow 4
                            // tries.
                            GameCenter.GS.SocketMaxRetryCount = serverUrl.Length + 1;
                        }
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Version File :: Get Game Server :: "
                                                                    + "[Game Server List Count : " + serverUrl.Length + "]"
                                                                    + ((serverUrl.Length > 0) ? "[Game Server List 0 : " + serverUrl[0].ToString() + "]" : string.Empty)
                                                                    );
                        GameCenter.SavePrefsSettings(PrefsSettingKey.ServerAddress, GameCenter.NowBranchSetting.GetServerAddressList());
                        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Version File :: Save Game Info To Local :: "
                                                                + GameCenter.NowBranchSetting.GetServerAddressList());
                    }

                    // The local test server always uses one fixed address, and by the same rule
                    // gets 1 + 1 = 2 retries.
                    if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.NowBranchSetting.activeServerType == BranchServerType.LocalTestServer) {
                        GameCenter.NowBranchSetting.SetGameServerAddress(new string[] { "local136" });
                        GameCenter.GS.SocketMaxRetryCount = 2;
                    }

                    // The current robot limit is the default; the robot switch list is parsed as
                    // in the settings case.
                    int maxRobotCount = int.Parse(GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.MaxRobotCount, GameCenter.NowBranchSetting.systemSetting.maxRobotCount.ToString()));
                    GameCenter.NowBranchSetting.systemSetting.maxRobotCount = maxRobotCount;
                    string robotSetting = GameCenter.GetXmlDocAttribute(versionXmlDoc, XMLSettingKey.RobotSystemSetting, string.Empty);
                    Dictionary<string, int> robotKv = Zalretec.Base.GetListFromString(robotSetting, ',', '|');
                    if (robotKv.Count > 0) {
                        foreach (KeyValuePair<string, int> item in robotKv) {
                            GameCenter.RobotSwithList.Add((SceneDetailType)int.Parse(item.Key), item.Value == 1);
                        }
                    }
                    if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECENTER] [HTTPWORKER] Version File :: PVE Master Status :: "
                                                    + "[openMasterI : " + GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI.ToString() + "] "
                                                    + "[openMasterII : " + GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII.ToString() + "]"
                                                    );

                    // These lines run last inside the try, so they override the login and lobby
                    // flags read from the XML above.
                    GameCenter.NowLoginInterfaceSetting.isActiveWeixinLogin = false;
                    GameCenter.NowLoginInterfaceSetting.isActiveQQLogin = false;
                    GameCenter.NowLoginInterfaceSetting.isActiveFastRegister = false;
                    GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister = false;
                    GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = false;
                    GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode = false;
                }
                catch (System.Exception ex) {
                    Debug.Log("[GAMECENTER] [HTTPWORKER] Get Version Fail : " + ex.ToString());
                }
                // Outside the try, so the loading flow always moves on, even after a parse
                // failure.
                GameCenterLoadingWorker.onCheckVersionDone();
                break;
            case ConnectionHTTPType.EvroTixIDVerify:
                System.Collections.Hashtable idVerifyPrarsedResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                // The code is cast to string and compared with "ok"; a non-string code makes the
                // cast throw.
                string idVerifyCheckStatus = (string)idVerifyPrarsedResponse["code"];
                if (idVerifyCheckStatus == "ok") {
                    GameCenterLoginWorker.OnIdVerifyCheckOk();
                } else {
                    GameCenterLoginWorker.OnIdVerifyCheckFail();
                }
                break;
            case ConnectionHTTPType.EvroTixIDVerifySubmit:
                System.Collections.Hashtable idVerifySubmitPrarsedResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode(response);
                string idVerifySubmitCheckStatus = (string)idVerifySubmitPrarsedResponse["code"];
                if (idVerifySubmitCheckStatus == "ok") {
                    GameCenterLoginWorker.OnIdVerifyCheckOk();
                } else {
                    // A failed submit shows the server's message in a warning box after ending
                    // loading.
                    string msg = (string)idVerifySubmitPrarsedResponse["msg"];
                    GameCenter.WINDOW.LoadingEnd();
                    GameCenter.ALERT.CreatWarningBox(msg, null, "确认信息", "确定");
                }
                break;
        }
    }

    /// <summary>
    /// Status 0 confirms the login, sets the PK flag when loginType is "1", and reports success,
    /// which on Sollaren also sends the user id. On failure the debug command-line flag or the
    /// EvroTix branch sends the server text straight to OnLoginFailPC. Other branches map the
    /// status to an error and run the common fail steps.
    /// </summary>
    private static void dealLoginResult(string response) {
        LoginServerStatus loginResult = JsonUtility.FromJson<LoginServerStatus>(response);
        if (loginResult.status == 0) {
            Debug.Log("[GAMECENTER] [HTTPWORKER] Client IP : " + loginResult.loginip);
            GameCenter.SystemConnectionStatus.triggerConfirmLogin(loginResult);
            GameCenter.IsLoginPKServer = loginResult.loginType == "1";
            GameCenterLoginWorker.OnLoginSuccess();
            if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) {
                GameCenter.NotifyUserId(GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
            }
        } else {
            if (GameCenter.DEBUG.IsTestCommandLineLogin) {
                GameCenterLoginWorker.OnLoginFailPC(loginResult.desc);
            }
            else if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
                GameCenterLoginWorker.OnLoginFailPC(loginResult.desc);
            }
            else {
                Debug.Log("[GAMECENTER] [HTTPWORKER] Server Response For HTTP Login :: " + loginResult.status);
                if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) {
                    // On Sollaren, -101 restarts authorization and returns early, skipping the
                    // error notice and every fail step below.
                    if (loginResult.status == -101) {
                        GameCenter.SystemConnectionStatus.actionSollaRenReGetAuth();
                        GameCenterLoginWorker.StartQueryAuth();
                        return;
                    }
                }
                // Every case, the default included, assigns errorType, so it is set before use.
                // errorStage changes only for the register codes -11 and -12.
                ErrorDefine errorType;
                NetMessageType errorStage = NetMessageType.LoginServer;
                bool withText = false;
                bool loginButtonCanWork = true;
                switch (loginResult.status) {
                    case -3:
                        errorType = ErrorDefine.LOGIN_NAME_PASS_MISSMATCH;
                        break;
                    case -5:
                        errorType = ErrorDefine.LOGIN_WRONG_FIRST_WARNING;
                        break;
                    case -6:
                        errorType = ErrorDefine.LOGIN_WRONG_SECOND_WARNING;
                        break;
                    case -7:
                        errorType = ErrorDefine.LOGIN_EVROTIX_ERROR;
                        withText = true;
                        break;

                    //For Register
                    case -11:
                        errorType = ErrorDefine.REGISTER_SAME_NAME;
                        errorStage = NetMessageType.LoginServerRegister;
                        break;
                    case -12:
                        errorType = ErrorDefine.REGISTER_PASSWORD_LENGTH;
                        errorStage = NetMessageType.LoginServerRegister;
                        break;
                    case -20:
                        errorType = ErrorDefine.LOGIN_EVROTIX_ERROR;
                        withText = true;
                        break;
                    // -30 requires SMS login: auto-login is turned off and its saved info
                    // cancelled, saving is disabled, and the login button is kept from working.
                    case -30:
                        errorType = ErrorDefine.NEED_SMS_LOGIN;
                        loginButtonCanWork = false;
                        GameCenter.IsUserAutoLogin = false;
                        GameCenter.CancelUserAutoLoginInfo();
                        GameCenter.IsNeedToSaveAutoLoginInfo = false;
                        GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin = true;
                        break;
                    default: errorType = ErrorDefine.SYSTEM; break;
                }
                // Codes -7 and -20 show the server's desc. An empty desc is replaced by a
                // localized fallback text.
                if (withText) {
                    if (string.IsNullOrEmpty(loginResult.desc)) {
                        loginResult.desc = GameCenter.DD.GetText("S_EvroTixLoginServerError");
                    }
                    GameCenter.UserOnErrorRespones(errorStage, loginResult.desc);
                } else {
                    GameCenter.UserOnErrorRespones(errorStage, errorType, loginButtonCanWork);
                }
                // Common fail steps. OnLoginFail receives true as its first argument only for -30.
                GameCenter.SystemConnectionStatus.triggerLoginTryLoginFail();
                GameCenter.IsUserAutoLogin = false;
                GameCenterLoginWorker.OnLoginFail(loginResult.status == -30, true);
            }
        }
    }

    /// <summary>
    /// The first character decides the result: only "1" is success. Text starts at index 2, or at
    /// index 3 when the first character is "-". So "1 ok" gives success with "ok", and "-1 no"
    /// gives failure with "no". A response shorter than two characters makes Substring throw.
    /// </summary>
    private static bool dealServerSimpleResponse(string response, out string responseText) {
        string resultText = response.Substring(0, 1);
        bool isSuccess = (resultText == "1") ? true : false;
        string logText = response.Substring(2);
        if (resultText == "-") {
            logText = response.Substring(3);
        }
        // Empty text stays empty on success but becomes a fixed system-error message on failure.
        responseText = string.IsNullOrEmpty(logText) ? ((isSuccess) ? logText : "系统错误") : logText;
        return isSuccess;
    }

    /// <summary>
    /// Each type runs its own cleanup, and an alert with the exception message follows unless the
    /// case cleared showExMessage. Types without a case alert with no cleanup. The alert callback
    /// is always null here.
    /// </summary>
    public static void DealHttpException(ConnectionHTTPType type, System.Exception error) {
        Debug.Log("[GAMECENTER] [HTTPWORKER] type : " + type.ToString() + "  Exception @ " + error.Message);
        System.Action alertCall = null;
        bool showExMessage = true;
        switch (type) {
            case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
                // Clears the pending timeout and closes the shop, so the user is not left waiting
                // on a goods list that will not arrive.
                GameCenter.SystemConnectionStatus.triggerClearTimeOut();
                GameCenter.WINDOW.CloseShop();
                break;
            case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
                break;
            case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
                break;
            case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
                break;
            case ConnectionHTTPType.EvroTixBindPhone:
                GameCenter.WINDOW.LoadingEnd();
                break;
            case ConnectionHTTPType.EvroTixModifyLoginPassword:
                GameCenter.WINDOW.LoadingEnd();
                break;
            case ConnectionHTTPType.EvroTixModifySceondPassword:
                GameCenter.WINDOW.LoadingEnd();
                break;
            case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
                GameCenter.WINDOW.LoadingEnd();
                break;
            case ConnectionHTTPType.EvroTixLoginNotice:
                // Login, notice and XML-load failures are handled by their workers, so the generic
                // alert is suppressed for them.
                GameCenterLoginWorker.OnLoginNoticeError();
                showExMessage = false;
                break;
            case ConnectionHTTPType.Login:
                GameCenterLoginWorker.OnLoginFail(false, false);
                showExMessage = false;
                break;
            case ConnectionHTTPType.LoginPC:
                GameCenterLoginWorker.OnLoginFail(false, false);
                showExMessage = false;
                break;
            case ConnectionHTTPType.EvroTixTencentPayMoney:
                GameCenter.SystemConnectionStatus.triggerClearTimeOut();
                break;
            case ConnectionHTTPType.SollaRenGetAuth:
                break;
            case ConnectionHTTPType.SollaRenQueryAuth:
                GameCenterLoginWorker.OnAuthAuthorizedFail(false, true);
                break;
            case ConnectionHTTPType.SollaRenGetGoodsList:
                break;
            case ConnectionHTTPType.SollaRenGetPayOrder:
                GameCenter.WINDOW.LoadingEnd();
                break;
            case ConnectionHTTPType.GetOnlineSetting:
                showExMessage = false;
                break;
            case ConnectionHTTPType.GetOnlineVersion:
                showExMessage = false;
                break;
            case ConnectionHTTPType.EvroTixIDVerify:
                showExMessage = false;
                // A network failure during ID verification is handled the same as a passed check,
                // so login proceeds.
                GameCenterLoginWorker.OnIdVerifyCheckOk();
                break;
            case ConnectionHTTPType.EvroTixIDVerifySubmit:
                showExMessage = false;
                GameCenterLoginWorker.OnIdVerifyCheckOk();
                break;
        }

        if (showExMessage) {
            // The failure text is the localized template filled with the exception message, under
            // the normal alert title.
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("R_HttpConnctionFail", error.Message), alertCall, GameCenter.DD.GetText("T_NormalAlert"), "确定");
        }
    }

    private static void setIosVerifySetting() {
        Debug.Log("[GAMECENTER] [LOADINGWORKER] Set GameCenter Setting to Verify Version!");
        GameCenter.NowLoginInterfaceSetting.isActiveFastRegister = false;
        GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingTopboard = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingOpenPackage = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingMarketExchange = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingBindPhone = false;
        GameCenter.IsShowAppleStore = true;
        GameCenter.NowBranchSetting.systemSetting.allowSystemBroadcast = false;
        GameCenter.NowBranchSetting.systemSetting.allowWorldSpeaker = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange = false;
        GameCenter.NowLoginInterfaceSetting.isActiveGuestLogin = true;
        GameCenter.IsGuestCanCharge = true;
    }
}
