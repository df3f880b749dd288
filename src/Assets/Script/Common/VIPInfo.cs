/*
 * A VIP level's index, name, charge needed, cover image and benefits.
 */
using UnityEngine;

[System.Serializable]
public struct VIPInfo
{
    public int index;
    public string name;
    public float chargeNeed;
    public string coverImage;
    public string[] benefit;
}
