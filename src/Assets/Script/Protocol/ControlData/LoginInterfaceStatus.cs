/*
 * Serializable set of flags that switch each login and register option on or off.
 */
using System;

[Serializable]
public class LoginInterfaceSetting
{
    public bool isActiveGuestLogin;
    public bool isActiveWeixinLogin;
    public bool isActiveNormalRegister;
    public bool isActiveFastRegister;
    public bool isActiveQQLogin;
}
