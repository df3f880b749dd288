/// <summary>
/// Serializable pair of a numeric type and a message string.
/// </summary>
[System.Serializable]
public struct AndroidTransMessage
{
    public int type;
    public string message;
}
