/*
 * Lists the event ids stored locally for one user id.
 */
using UnityEngine;

[System.Serializable]
public struct LocalEventStatus
{
    public string userId;
    public string[] eventsList;
}
