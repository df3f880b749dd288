using UnityEngine;

/// <summary>
/// Generic server reply: a type tag plus the raw response string.
/// </summary>
[System.Serializable]
public struct HttpServerResponse
{
    public string type;
    public string respones;
}
