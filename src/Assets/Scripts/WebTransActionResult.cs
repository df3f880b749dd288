/// <summary>
/// Serializable result of a web transaction: an integer code and its error text.
/// </summary>
[System.Serializable]
public struct WebTransActionResult
{
    public int result;
    public string error;
}
