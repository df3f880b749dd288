/// <summary>
/// Serializable result holding a code, a pay order string and error text.
/// </summary>
[System.Serializable]
public struct AndroidTransActionResult
{
    public int result;
    public string payOrder;
    public string errorText;
}
