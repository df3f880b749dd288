using UnityEngine;

/// <summary>
/// Server reply whose code is a string, paired with a message.
/// </summary>
[System.Serializable]
public struct HttpServerCodeStrMsgRespones
{
    public string code;
    public string msg;
}
