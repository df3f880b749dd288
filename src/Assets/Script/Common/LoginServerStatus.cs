/*
 * Login reply: server info, status, description, token, login name and IP, registration time and
 * login type.
 */
using UnityEngine;

[System.Serializable]
public struct LoginServerStatus
{
    public LoginServerInfo info;
    public int status;
    public string desc;
    public string token;
    public string loginname;
    public string loginip;
    public string ipcheck;
    public string puid;
    public string reg_time;
    public string loginType;
}
