// Stand-in for Unity 4's UnityEngine.Debug: the log goes to standard error (standard output is the host's).
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Engine.sErrorCount++; Write("Error", message); }

		private static void Write(string iKind, object iMessage)
		{
			Console.Error.WriteLine(iKind + ": " + (iMessage == null ? "Null" : iMessage.ToString()));
		}
	}
}
