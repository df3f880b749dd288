/*
 * Two ammo kinds a shot can use: bullet or torpedo.
 */
using UnityEngine;

public enum FireAmmoType
{
    Bullet,
    Torpedo,
}
