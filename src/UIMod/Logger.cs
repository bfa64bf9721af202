/*
 * Writes debug messages prefixed with the current frame and real time, plus how much of each has
 * passed since the previous message. Calls to Log are compiled out unless DEBUG is defined.
 */
using System.Diagnostics;
using UnityEngine;

namespace UIMod {
	public static class Logger {
		[Conditional("DEBUG")]
		public static void Log(string message) {
			Debug.Log("[Logger] "+ timer + message);
			timer.Update();
		}

		public struct Timer {
			public float Frame { get; private set; }
			public float CurrentTime { get; private set; }

			public void Update() {
				Frame = Time.frameCount;
				CurrentTime = Time.realtimeSinceStartup;
			}

			public override string ToString() {
				return string.Format("Frame: {0} -> {1}; Time: {2} -> {3} // ", Time.frameCount, Time.frameCount - Frame, Time.realtimeSinceStartup, Time.realtimeSinceStartup - CurrentTime);
			}
		}
		/// <summary>
		/// This starts at zero, so the first message's deltas equal the totals since startup.
		/// </summary>
		private static Timer timer;
	}
}
