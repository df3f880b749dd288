/*
 * Typed reply whose body is a code and message pair.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseWithCodeMessage
{
    public string type;
    public HttpServerCodeMsgRespones respones;
}
