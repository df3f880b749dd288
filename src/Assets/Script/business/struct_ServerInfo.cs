/*
 * Connection endpoint for one game server, built from login-server data.
 */
using UnityEngine;

[System.Serializable]
public struct ServerInfo
{
    public string id;

    public string serverHost;

    public bool usingIp;

    public string ipAdress;

    public int port;

    public ServerInfo(LoginServerInfo info)
    {
        id = info.serverName;
        serverHost = null;
        usingIp = false;
        ipAdress = info.socketIp;

        // The host is also the socket IP and usingIp stays false; the port text must be numeric or
        // int.Parse throws.
        serverHost = info.socketIp;
        port = int.Parse(info.socketPort);
    }
}
