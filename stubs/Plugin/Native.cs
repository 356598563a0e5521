// Plain stand-in for the maker's phone plugin, written for this project: not the real plugin.
// Native: what the plugin's Java side would be. It prints what would be sent to the phone, and
// delivers callbacks to the scene's EventHandler as the phone's messages would.
using UnityEngine;

namespace AndroidPlugin {

	internal static class Native {

		/// <summary>
		/// Prints one message that the real plugin would send to the phone, and keeps it in
		/// PluginScript.sent.
		/// </summary>
		internal static void send(string what) {
			PluginScript.sent.Add(what);
			System.Console.Error.WriteLine("[plugin] " + what);
		}

		/// <summary>
		/// Calls back the scene's EventHandler. On the phone a callback is a message of its own:
		/// an exception in the handler is logged (and kept in Engine.errors, as the engine keeps the
		/// behaviours' ones) and does not reach the code that made the request.
		/// </summary>
		internal static void callback(string name, System.Action<global::EventHandler> call) {
			global::EventHandler h = UnityEngine.Object.FindObjectOfType<global::EventHandler>();
			if (h == null) {
				send("callback " + name + " dropped: no EventHandler in the scene");
				return;
			}
			send("callback " + name);
			try {
				call(h);
			} catch (System.Exception e) {
				System.Console.Error.WriteLine("[plugin] exception in " + name + ": " + e);
				Engine.errors.Add(e);
			}
		}
	}
}
