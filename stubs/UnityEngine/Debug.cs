// Stand-in for UnityEngine (Unity's engine API): Debug; every log goes to Application.logMessageReceived, nothing is printed here. Written for this project from its callers.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Send(message, LogType.Log); }

        public static void LogWarning(object message) { Send(message, LogType.Warning); }

        public static void LogError(object message) { Send(message, LogType.Error); }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Send(object message, LogType type)
        {
            Application.Log(message == null ? "Null" : message.ToString(), type == LogType.Error ? Environment.StackTrace : "", type);
        }
    }
}
