/*
 * Mirrors messages to Unity's console and to a timestamped text file in the working directory.
 * Start opens the file and registers a log callback once, and Log and LogError open the file
 * lazily through Check. After file creation fails once, Start returns early on every later call,
 * so messages reach only the console. Errors, asserts and exceptions reported through the callback
 * are passed to LogError with their stack trace.
 */
using UnityEngine;
using System;
using System.IO;


public static class Logger
{
    private static StreamWriter _streamWriter;
    private static bool _initializationFailed;

    public static void Start()
    {
        if (_initializationFailed)
        {
            return;
        }
        // Closing the old writer lets a repeated Start move to a new file without leaving the
        // previous handle open.
        if(_streamWriter != null)
        {
            _streamWriter.Close();
        }
        string timestamp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");

        try
        {
            _streamWriter = File.CreateText("log-" + timestamp + ".txt");
        }
        catch
        {
            _initializationFailed = true;
        }
        // This guard stops repeated Start calls from registering the same callback more than once.
        if(!callbackRegistered)
        {
            Application.RegisterLogCallback(LogCallback);
            callbackRegistered = true;
        }
    }

    private static bool callbackRegistered = false;
    private static LogType[] logTypes =
    {
        LogType.Error,
        LogType.Assert,
        LogType.Exception
    };

    private static void LogCallback (string message, string trace, LogType type)
    {
        if(Array.IndexOf(logTypes, type) != -1)
        {
            Logger.LogError(message + "\n" + trace);
        }
    }

    private static void Check()
    {
        if(_streamWriter == null)
        {
            Start();
        }
    }

    public static void Log(object message)
    {
        Debug.Log(message);
        Check();
        
        if(_streamWriter != null)
        {
            _streamWriter.WriteLine(message);
            // Flushing after each line keeps the file current if the process ends abruptly.
            _streamWriter.Flush();
        }
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
        Check();
        
        if(_streamWriter != null)
        {
            _streamWriter.Write("Error: ");
            _streamWriter.WriteLine(message);
            _streamWriter.Flush();
        }
    }
}
