using UnityEngine;

/// <summary>
/// Server reply holding an integer code and a message string.
/// </summary>
[System.Serializable]
public struct HttpServerCodeMsgRespones
{
    public int code;
    public string msg;
}
