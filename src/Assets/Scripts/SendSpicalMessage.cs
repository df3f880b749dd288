/*
 * Lets a user submit three texts to a server, then pings the server repeatedly while the
 * submission waits to be published. sendMessage builds a query URL from serverAdd, a device-based
 * id and the three texts, and dealResponse reads the reply. A reply of "0" switches to Working,
 * which shows the worker panel and runs sendPing every duration seconds. A reply of "1" logs a
 * publication, and any other reply returns to Idle. While Working, Update copies the shared output
 * log to outputBox every frame.
 */
using UnityEngine;
using System.Text;
using System;
using Zalretec;
using UnityEngine.UI;

public class SendSpicalMessage : MonoBehaviour {

    void Start()
    {
        // The id sent as gameid is the device identifier with a fixed prefix, and both id labels
        // show it.
        myGuid = "GUA-" + SystemInfo.deviceUniqueIdentifier;

        output = new StringBuilder();

        status = GUA_SendSpicalMessageStatus.Idle;
        idle.SetActive(true);
        worker.SetActive(false);

        myGuidA.text = myGuid;
        myGuidB.text = myGuid;

    }

    private string myGuid;
    private StringBuilder output;
    private GUA_SendSpicalMessageStatus status;

    public GameObject idle;
    public GameObject worker;
    public Text[] contents;
    public Text myGuidA;
    public Text myGuidB;
    public Text outputBox;
    public Text errorText;
    public string serverAdd;
    public float duration;



    void Update()
    {
        if (status == GUA_SendSpicalMessageStatus.Working)
        {
            outputBox.text = output.ToString();
        }
    }

    public void onUserSendMessage()
    {
        // contents must hold at least three Text elements.
        sendMessage(contents[0].text,contents[1].text,contents[2].text);
    }

    public void onStop()
    {
        setStatus(GUA_SendSpicalMessageStatus.Idle);
    }

    void sendMessage(string content1, string content2,string content3)
    {
        errorText.text = "服务器反馈：";
        StringBuilder url = new StringBuilder();

        url.Append(serverAdd);
        url.Append("record_special_user_speak?");
        url.Append("gameid=").Append(myGuid).Append("&");
        url.Append("speakContent1=").Append(content1).Append("&");
        url.Append("speakContent2=").Append(content2).Append("&");
        url.Append("speakContent3=").Append(content3);
        

        GameCenterHttpClient.HttpCall(url.ToString(), dealResponse, dealError);
    }

    void sendPing()
    {
        StringBuilder url = new StringBuilder();

        url.Append(serverAdd);
        url.Append("record_special_user_speak?");
        url.Append("gameid=").Append(myGuid);


        // Same endpoint without the texts; it serves as the repeating status check while Working.
        GameCenterHttpClient.HttpCall(url.ToString(), dealResponse, dealError);
    }

    void dealResponse(string r)
    {
        if (r == "0")
        {
            // Each accepted submission starts a fresh log.
            output = new StringBuilder();
            output.Append("提交成功！等待发布！").Append("\n");
            setStatus(GUA_SendSpicalMessageStatus.Working);

        }
        else if(r=="1")
        {
            output.Append("信息发布成功！").Append("\n");
            output.Append(DateTime.Now.ToString()).Append("\n");
            // The published text shown is one of the three inputs picked at random, because
            // integer Range(0, 3) returns 0 to 2.
            output.Append("发布内容：").Append(contents[UnityEngine.Random.Range(0, 3)].text).Append("\n");
        }
        else
        {
            output.Append("服务器反馈失败！").Append("\n");
            errorText.text = "提交失败，提交内容有误，最多20个字符，不要频繁提交！";
            setStatus(GUA_SendSpicalMessageStatus.Idle);
        }
    }

    void dealError(Exception error)
    {
        output.Append("服务器连接错误！ ").Append("\n");
        output.Append(error.ToString());         
        errorText.text = "服务器返回错误！" + error.ToString();
        setStatus(GUA_SendSpicalMessageStatus.Idle);
    }

    void setStatus(GUA_SendSpicalMessageStatus type)
    {
        // A call with the current status does nothing, so a repeated "0" reply does not schedule
        // sendPing twice.
        if (status == type) return;
        if (type == GUA_SendSpicalMessageStatus.Idle)
        {
            errorText.text = "服务器反馈：";
            this.StopAllCoroutines();
            // Leaving Working ends the ping loop.
            CancelInvoke("sendPing");

            idle.SetActive(true);
            worker.SetActive(false);
        }
        else
        {
            InvokeRepeating("sendPing", duration, duration);
            idle.SetActive(false);
            worker.SetActive(true);
        }
        status = type;
    }

}
