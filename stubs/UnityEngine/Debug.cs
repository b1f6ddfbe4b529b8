// Stand-in for Unity's engine: the log, written to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			// The context only adds its name to the text here; Unity's console uses it to
			// highlight the object.
			Console.Out.WriteLine("Warning: " + message + (context ? " (" + context.name + ")" : string.Empty));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + message);
		}
	}
}
