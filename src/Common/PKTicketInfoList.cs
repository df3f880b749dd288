/*
 * Serializable wrapper holding an array of PKTicketInfo entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct PKTicketInfoList
{
    public PKTicketInfo[] list;
}
