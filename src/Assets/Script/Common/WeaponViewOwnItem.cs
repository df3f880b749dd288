/*
 * A skin the user owns, as user_skin_list sends it, with its equip and expiry state.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponViewOwnItem
{
    public string skin_pojo_id;
    public string skin_id;
    public string price_id;
    public bool is_active;
    public bool is_equiped;
    public bool is_permanent;
    public string expire_date;
}
