/*
 * Turns a raw server reply into a typed result with a success flag and a message to show. The type
 * string is first mapped to a ConnectionHTTPType, and a few registration requests get their own
 * success text. Pay-order and iOS pay-check replies are parsed as JSON with a code and a message.
 * Every other reply is plain text: the status comes first, then a separator, then the message.
 */
using System;
using UnityEngine;

[Serializable]
public struct HttpResponse
{
    public ConnectionHTTPType type;
    public bool success;
    public string responseText;

    #region 代码

    public HttpResponse(HttpServerResponse res)
    {
        //默认
        string successText = "操作成功";

        //判断返回的是那种请求
        switch (res.type)
        {
            case "EvroTixFastRegisterSendPhoneCode":
                type = ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode;
                successText = "验证码已发送";
                break;
            case "EvroTixNormalRegisterSendPhoneCode":
                type = ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode;
                successText = "验证码已发送";
                break;
            case "EvroTixFastRegister":
                type = ConnectionHTTPType.EvroTixFastRegister;
                successText = "快速注册成功";
                break;
            case "EvroTixNormalRegister":
                type = ConnectionHTTPType.EvroTixNormalRegister;
                successText = "注册成功";
                break;
            case "Login":
                type = ConnectionHTTPType.Login;
                break;
            case "EvroTixSMSLoginSendPhoneCode":
                type = ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode;
                break;
            case "EvroTixGetPayOrder":
                type = ConnectionHTTPType.EvroTixGetPayOrder;
                break;
            case "EvroTixModifyLoginPassword":
                type = ConnectionHTTPType.EvroTixModifyLoginPassword;
                break;
            case "EvroTixIosPayCheck":
                type = ConnectionHTTPType.EvroTixIosPayCheck;
                break;
            // Any type string not listed above falls back to SendPhoneCode and keeps the generic
            // success text.
            default:
                type = ConnectionHTTPType.SendPhoneCode;
                break;

        }

        if (type == ConnectionHTTPType.EvroTixGetPayOrder)
        {
            HttpServerCodeMsgRespones getOrderid = JsonUtility.FromJson<HttpServerCodeMsgRespones>(res.respones);
            // A numeric code of 0 means success; msg is shown as sent either way.
            success = getOrderid.code == 0 ? true : false;
            responseText = getOrderid.msg;
        }
        else if(type == ConnectionHTTPType.EvroTixIosPayCheck)
        {
            HttpServerCodeStrMsgRespones res1 = JsonUtility.FromJson<HttpServerCodeStrMsgRespones>(res.respones);
            // Success here is decided by matching one fixed string code rather than a numeric
            // zero.
            success = res1.code == "A00005" ? true : false;
            responseText = res1.msg;
        }
        else
        {
            //分解返回值
            string state = res.respones.Substring(0, 1);
            success = state == "1" ? true : false;
            // Skips the status character and one separator, so "1:done" gives "done".
            string respName = res.respones.Substring(2);
            if (state == "-")
            {
                // A negative status takes two characters, so "-1:bad" skips three to give "bad".
                respName = res.respones.Substring(3);
            }

            // An empty message is replaced by the request's success text, or by a system error
            // text on failure; "1:" alone therefore shows the success text.
            responseText = string.IsNullOrEmpty(respName) ? (success ? successText : "系统错误") : respName;
        }
    }
    #endregion
}
