// Stand-in for UnityEngine.Debug: prints to the console and keeps every line in Debug.Lines (not Unity
// API; cleared by Player.Start).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Not Unity API: everything logged since Player.Start ("Error: ..." / "Warning: ..." prefixed).</summary>
		public static readonly List<string> Lines = new List<string>();

		static readonly object sLock = new object();

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }

		public static void LogWarning(object message) { Write("Warning: " + message); }

		public static void LogError(object message) { Write("Error: " + message); }

		/// <summary>The exception and its stack, without the stand-in's reflection frames.</summary>
		public static void LogException(Exception exception)
		{
			List<string> lines = new List<string>();
			foreach (string line in exception.ToString().Split('\n'))
				if (!line.Contains(" System.Reflection.") && !line.Contains(" System.RuntimeMethodHandle.")) lines.Add(line.TrimEnd('\r'));
			Write("Error: " + string.Join("\n", lines));
		}

		static void Write(string line)
		{
			lock (sLock)
			{
				Lines.Add(line);
				Console.WriteLine(line);
			}
		}
	}
}
