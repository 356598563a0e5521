// Plain stand-in for the maker's phone plugin, written for this project: not the real plugin.
// PluginProps: the plugin's settings types that the game names.
using System;

public class PluginProps {

	/// <summary>
	/// One achievement as the two stores know it: the Android id and the iOS id (the id the game
	/// submits).
	/// </summary>
	[Serializable]
	public class Achievement {
		public string idAndroid;
		public string idIOS;
	}

	/// <summary>
	/// What became of an in-app purchase.
	/// </summary>
	public enum InAppType {
		InAppBuyed,
		InAppFailed,
		InAppRefound,
	}
}
