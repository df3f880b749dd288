using UnityEngine;

//服务器推送的炮台皮肤变更类型(WeaponViewOwnItemWithStatus.status)
public enum OwnWeaponViewStatus
{
    Add,    //新增
    Remove, //移除
    Modify, //数据改变
}
