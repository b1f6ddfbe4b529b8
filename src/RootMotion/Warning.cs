/*
 * Emits at most one warning per session through a shared flag, and skips edit mode unless asked.
 */
using UnityEngine;

namespace RootMotion {
	
	// Logging warnings that only appear once
	public static class Warning {

		public delegate void Logger(string message);

		/// <summary>
		/// Shared by both overloads, so whichever logs first silences the other. It is set even
		/// when logger is null.
		/// </summary>
		public static bool logged;

		public static void Log(string message, Logger logger, bool logInEditMode = false) {
			if (!logInEditMode && !Application.isPlaying) return;
			if (logged) return;
			
			if (logger != null) logger(message);

			logged = true;
		}

		public static void Log(string message, Transform context, bool logInEditMode = false) {
			if (!logInEditMode && !Application.isPlaying) return;
			if (logged) return;
			
			Debug.LogWarning(message, context);
			
			logged = true;
		}
	}
}
