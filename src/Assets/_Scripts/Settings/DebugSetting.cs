/*
 * Unity asset holding debug switches: log file writing, a replacement UDID, GC watch, ping and FPS
 * display, info logs, skipping user database updates, and test command-line login arguments.
 */
using UnityEngine;

public class DebugSetting : ScriptableObject
{
    public bool IsWriteLogFile;


    public bool IsUsingNewUDID;


    public string newUDID;

    public bool IsGCWatchInfo;

    public bool IsGCShowPING;
    public bool IsGCShowFPS;

    public bool ISShowInfoLog;

    public bool DonotUpdateUserDatabase;

    public bool IsTestCommandLineLogin;
    public string[] commandLineArgs;
}
