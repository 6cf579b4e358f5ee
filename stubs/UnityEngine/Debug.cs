// Stand-in for the Unity engine: Debug, writing to the console and raising Application.logMessageReceived.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public interface ILogHandler { void LogFormat(LogType logType, Object context, string format, params object[] args); void LogException(Exception exception, Object context); }
	public interface ILogger : ILogHandler { bool logEnabled { get; set; } LogType filterLogType { get; set; } ILogHandler logHandler { get; set; } }

	public class Logger : ILogger
	{
		public Logger(ILogHandler handler) { logHandler = handler; }
		public bool logEnabled { get; set; } = true;
		public LogType filterLogType { get; set; } = LogType.Log;
		public ILogHandler logHandler { get; set; }
		/// <summary>
		/// Here filterLogType and logHandler are ignored, and every enabled message goes straight
		/// to Debug.Write, unlike Unity's Logger, which drops types the filter excludes and
		/// forwards the rest to its handler.
		/// </summary>
		public void LogFormat(LogType t, Object context, string format, params object[] args) { if (logEnabled) Debug.Write(t, args == null || args.Length == 0 ? format : string.Format(format, args), null); }
		public void LogException(Exception e, Object context) { if (logEnabled) Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.ToString()); }
		public void Log(object message) { LogFormat(LogType.Log, null, "{0}", message); }
	}

	public static class Debug
	{
		public static ILogger unityLogger { get; } = new Logger(null);
		public static ILogger logger => unityLogger;

		internal static void Write(LogType type, string message, string stack)
		{
			if (!unityLogger.logEnabled) return;
			string tag = type == LogType.Log ? "" : "[" + type + "] ";
			lock (typeof(Debug)) Console.WriteLine(tag + (type == LogType.Exception && stack != null ? stack : message));
			Application.RaiseLog(message, stack ?? "", type);
		}
		static string S(object o) => o == null ? "Null" : o.ToString();
		public static void Log(object message) => Write(LogType.Log, S(message), null);
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, S(message), null);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Write(LogType.Error, S(message), null);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message, exception?.ToString());
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void LogAssertion(object message) => Write(LogType.Assert, S(message), null);
		public static void Assert(bool condition) { if (!condition) LogAssertion("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogAssertion(message); }
		public static void Assert(bool condition, string message) { if (!condition) LogAssertion(message); }
		/// <summary>
		/// These do nothing in this stub, while in Unity DrawRay draws a line in the Scene view and
		/// Break pauses the Editor.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}
}
