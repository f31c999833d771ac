// Stand-in for Unity's Debug (UnityEngine): messages go to standard output and to
// Application.logMessageReceived.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		internal static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type + ": ";
			System.Console.WriteLine(prefix + text);
			// Gives .NET's Environment.StackTrace, not the trace format Unity passes to log
			// callbacks.
			Application.Log(text, System.Environment.StackTrace, type);
		}
	}
}
