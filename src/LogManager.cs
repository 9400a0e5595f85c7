using UnityEngine;
using System;
using System.IO;


/// <summary>
/// Writes a timestamped text log to GlassSmash.log in the persistent data folder.
/// </summary>
public class LogManager : Singleton<LogManager>
{
    private string logLocation;
    private StreamWriter OutputStream;
    /// <summary>
    /// It is never assigned, so it stays false and the log is overwritten on each run.
    /// </summary>
    private bool IsAppend; // If append msgs to log file

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        logLocation = Application.persistentDataPath + "/GlassSmash.log";
        OutputStream = new StreamWriter(logLocation, IsAppend);
    }
    // OnDestroy is called when the MonoBehaviour will be destroyed
    void OnDestroy()
    {
        if (OutputStream != null) { OutputStream.Close(); OutputStream = null; }
    }
    // Write message to the log output
    public void Write(string msg)
    {
        DateTime CurTime = System.DateTime.Now; msg = string.Format("[{0:H:mm:ss}] {1}", CurTime, msg);
        // Flushing every line keeps the log complete if the app crashes. Messages sent before
        // Awake or after OnDestroy are dropped.
        if (OutputStream != null) { OutputStream.WriteLine(msg); OutputStream.Flush(); }
    }
} // LogManager
