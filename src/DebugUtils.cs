/*
 * Debug-only logging helpers. Log filters messages against the global DebugLevel, writes them to
 * the Unity console and can copy them to a persistent log file. WriteLogFile serialises file
 * appends through a lock. SetupLogCatching routes Unity errors and exceptions into the same file.
 * Other helpers snapshot loaded objects to report new ones, dump an asset bundle's contents and
 * make random strings.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class DebugUtils
{
    /// <summary>
    /// Global verbosity threshold that every call to Log compares against.
    /// </summary>
    public static DebugLevel DebugLevel = DebugLevel.Debug;
    
    public static readonly string ErrorsLogFilePath = Application.persistentDataPath + "/errors_log.log";
    private static readonly object LockObj = new object();
    /// <summary>
    /// Snapshot of loaded objects from the previous LogDeltaNotDischargedObjects call; it stays
    /// null until the first call.
    /// </summary>
    private static UnityEngine.Object[] _objects;

    private static bool _logCatchingEnabled;

    public static void Validate(object obj, string exceptionMessage)
    {
        if (obj == null)
        {
            throw new Exception(exceptionMessage);
        }
    }
    
    public static void LogDeltaNotDischargedTextures()
    {
        LogDeltaNotDischargedObjects(typeof(Texture));
    }

    /// <summary>
    /// The first call only stores a snapshot. Each later call logs the names of objects now loaded
    /// whose name was not in the previous snapshot, then replaces the snapshot.
    /// </summary>
    public static void LogDeltaNotDischargedObjects(Type type)
    {
        UnityEngine.Object[] objects = Resources.FindObjectsOfTypeAll(type);
        if (_objects != null)
        {
            string deltaOut = string.Empty;
            foreach (var obj in objects)
            {
                // Matching is by name. If A and B were loaded before and A, B and C are loaded
                // now, only "C ; " is logged.
                if (Array.Find(_objects, t => t != null && t.name == obj.name) == null && obj != null)
                {
                    deltaOut += obj.name + " ; ";
                }
            }

            Log("Unloaded objects delta: " + deltaOut, DebugLevel.Debug);
        }

        _objects = objects;
    }

    public static void LogAssetBundleStructure(AssetBundle bundle)
    {
        // Loads every asset in the bundle in order to list its name and runtime type.
        var objects = bundle.LoadAll();
        string logMsg = "Bundle assets(" + objects.Length + "): ";
        foreach (var o in objects)
        {
            logMsg += o.name + " : " + o.GetType() + "; ";
        }
        Log(logMsg, DebugLevel.Debug);
    }

    public static string RandomStr()
    {
        StringBuilder str = new StringBuilder();

        for (int i = 0; i < UnityEngine.Random.Range(5, 30); ++i)
        {
            // Picks letters from 'a' to 't'.
            char c = (char)('a' + UnityEngine.Random.Range(0, 20));
            str.Append(c);
        }

        return str.ToString();
    }

    public static void SetupLogCatching()
    {
        if (!Debug.isDebugBuild)
            return;

        // The flag stops the callback from being registered twice.
        if (_logCatchingEnabled)
            return;

        Application.RegisterLogCallback(HandleLog);
        _logCatchingEnabled = true;
    }

    private static void HandleLog(string log, string stackTrace, LogType logType)
    {
        // Only errors and exceptions are written, each followed by its stack trace.
        if (logType == LogType.Error || logType == LogType.Exception)
        {
            WriteLogFile(DateTime.Now + " : " + log + "\n" + stackTrace + "\n\n");
        }
    }

    public static void WriteLogFile(string message)
    {
        if (!Debug.isDebugBuild)
            return;

        // The lock keeps concurrent writers from interleaving open, append and close on the same
        // file.
        lock(LockObj)
        {
            var mode = File.Exists(ErrorsLogFilePath) ? FileMode.Append : FileMode.Create;
            FileStream logFile = new FileStream(ErrorsLogFilePath, mode);
            string str = DateTime.Now + " : " + message + Environment.NewLine;
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            logFile.Write(bytes, 0, bytes.Length);
            logFile.Close();
        }
    }

    public static void Log(object msg, DebugLevel level = DebugLevel.Debug)
    {
    	if (!Debug.isDebugBuild || DebugLevel == DebugLevel.None)
    		return;

		// Messages whose level ranks above the global level are dropped, so the enum order sets
		// how verbose logging is.
		if (DebugLevel < level)
			return;

		switch(level) {
		case DebugLevel.Error:
			Debug.LogError(msg);
			break;
		case DebugLevel.Warning:
			Debug.LogWarning(msg);
			break;
		default:
			Debug.Log(msg);
			break;
		}

        // A message is also written to the file if either the global level or the message's own
        // level is DebugInFile.
        if (DebugLevel == DebugLevel.DebugInFile || level == DebugLevel.DebugInFile)
    	    WriteLogFile(msg.ToString());
	}
}
