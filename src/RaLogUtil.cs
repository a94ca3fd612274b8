/*
 * Writes messages to the Android system log at info level under the tag UnityApp through a Java
 * bridge; debugLog writes only in development builds, and null messages are skipped.
 */
using UnityEngine;



public static class RaLogUtil {
	private static void _log(string i_Msg) {
		/*output*/
		using (AndroidJavaClass aj = new AndroidJavaClass("android.util.Log")) {
			aj.CallStatic<int>("i", "UnityApp", i_Msg);
		}
	}

	public static void debugLog(object i_Msg) {
		if (Debug.isDebugBuild && null != i_Msg) {
			_log(i_Msg.ToString());
		}
	}

	public static void log(object i_Msg) {
		if (null != i_Msg) {
			_log(i_Msg.ToString());
		}
	}
}
