using UnityEngine;

/// <summary>
/// EvroTix is implicitly 0; the explicit 10 to 12 must not shift.
/// </summary>
public enum LoginInterfaceType
{
    EvroTix, // 0 和 Base 加上版本号，与客户端的 NET_Define 同步
    Fork = 10,
    SelteLor = 11,
    Five126 = 12,
}
