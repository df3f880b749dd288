/*
 * Writes a text log to systemLog.txt under persistentDataPath, but only when enabled. The
 * constructor overwrites the file with a session header. Each WriteLog reopens the file for
 * appending, writes one line with a type and time prefix, and closes it. Hashtable messages are
 * turned into strings through Zalretec.Base first.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;


public class LogControl {
    public bool isEnable;
    public string savePath = Path.Combine(Application.persistentDataPath, "systemLog.txt");

    public LogControl(bool enable) {
        isEnable = enable;
        // When disabled, the file is not touched, so any earlier log stays.
        if (!isEnable) {
            return;
        }
        using (StreamWriter writer = new StreamWriter(savePath, false, Encoding.UTF8)) {
            writer.WriteLine("New Session Start!! @" + DateTime.Now.ToString());
            writer.Close();
        }
    }

    public void WriteLog(Hashtable msg, LogType type = LogType.System) {
        WriteLog(Zalretec.Base.HashtableToString(msg), type);
    }

    public void WriteLog(string message, LogType type = LogType.System) {
        // Each call opens and closes the file, so each line is written before the call returns.
        if (!isEnable) {
            return;
        }
        using (StreamWriter writer = new StreamWriter(savePath, true, Encoding.UTF8)) {
            writer.WriteLine(getLogTypeString(type) + message);
            writer.Close();
        }
    }

    string getLogTypeString(LogType type) {
        DateTime datetime = DateTime.Now;
        // Example: a System entry at 14:05:07.042 gives "[ System ] == 5:7:42 == ". The hour is
        // left out and no field is zero-padded.
        return "[ " + type.ToString() + " ] == " + datetime.Minute.ToString() + ":" + datetime.Second.ToString() + ":" + datetime.Millisecond.ToString() + " == ";
    }


}
