// Plain stand-in for the maker's phone plugin, written for this project: not the real plugin.
// GameServices: sign-in, cloud state, achievements and leaderboards. The "server" is this
// process's memory: what is stored here lasts until the program ends (or a test calls
// PluginScript.ResetStandIn).
using System.Collections.Generic;

namespace AndroidPlugin {

	public static class GameServices {

		static bool signedIn;

		public static bool isSignedIn() {
			return signedIn;
		}

		/// <summary>
		/// Signs in at once and calls back GameServices_onSignInSucceeded.
		/// </summary>
		public static void signIn() {
			Native.send("GameServices.signIn");
			signedIn = true;
			Native.callback("GameServices_onSignInSucceeded", h => h.GameServices_onSignInSucceeded());
		}

		public static void signOut() {
			Native.send("GameServices.signOut");
			signedIn = false;
		}

		internal static void reset() {
			signedIn = false;
			AppState.states.Clear();
			Achievements.steps.Clear();
		}

		/// <summary>
		/// Cloud state: one block of bytes per key.
		/// </summary>
		public static class AppState {

			internal static Dictionary<int, byte[]> states = new Dictionary<int, byte[]>();

			/// <summary>
			/// Calls back GameServices_onStateLoaded with what was stored for the key (null when
			/// nothing was).
			/// </summary>
			public static void load(int stateKey) {
				Native.send("GameServices.AppState.load " + stateKey);
				byte[] stored;
				byte[] data = states.TryGetValue(stateKey, out stored) ? (byte[])stored.Clone() : null;
				Native.callback("GameServices_onStateLoaded", h => h.GameServices_onStateLoaded(0, stateKey, data));
			}

			public static void updateImmediate(int stateKey, byte[] data) {
				Native.send("GameServices.AppState.updateImmediate " + stateKey + " (" + (data == null ? 0 : data.Length) + " bytes)");
				store(stateKey, data);
			}

			public static void resolve(int stateKey, string resolvedVersion, byte[] data) {
				Native.send("GameServices.AppState.resolve " + stateKey + " version " + resolvedVersion + " (" + (data == null ? 0 : data.Length) + " bytes)");
				store(stateKey, data);
			}

			static void store(int stateKey, byte[] data) {
				if (data == null) {
					states.Remove(stateKey);
				} else {
					states[stateKey] = (byte[])data.Clone();
				}
			}
		}

		public static class Achievements {

			/// <summary>
			/// One achievement as the service reports it: its Android id and its steps so far.
			/// </summary>
			public class Achievement {
				public string id;
				public int currentSteps;
			}

			/// <summary>
			/// Steps submitted so far, by the id the game submitted.
			/// </summary>
			internal static Dictionary<string, int> steps = new Dictionary<string, int>();

			internal static void increment(string id, int n) {
				int s;
				steps.TryGetValue(id, out s);
				steps[id] = s + n;
			}

			/// <summary>
			/// Calls back GameServices_onAchievementsLoaded with every achievement of
			/// PluginScript.listAchievements and the steps submitted for it so far (under either
			/// of its ids).
			/// </summary>
			public static void load() {
				Native.send("GameServices.Achievements.load");
				List<Achievement> list = new List<Achievement>();
				PluginScript p = PluginScript.Instance;
				if (p != null && p.listAchievements != null) {
					foreach (PluginProps.Achievement a in p.listAchievements) {
						int s = 0;
						if (a.idIOS != null && steps.ContainsKey(a.idIOS)) s += steps[a.idIOS];
						if (a.idAndroid != null && a.idAndroid != a.idIOS && steps.ContainsKey(a.idAndroid)) s += steps[a.idAndroid];
						Achievement r = new Achievement();
						r.id = a.idAndroid;
						r.currentSteps = s;
						list.Add(r);
					}
				}
				Native.callback("GameServices_onAchievementsLoaded", h => h.GameServices_onAchievementsLoaded(0, list));
			}

			public static void show() {
				Native.send("GameServices.Achievements.show");
			}
		}

		public static class Leaderboards {

			/// <summary>
			/// One line of a leaderboard as the service reports it.
			/// </summary>
			public class Score {
				public string displayRank;
				public string displayScore;
				public bool mine;
				public string scoreHolderDisplayName;
			}

			public static void showAll() {
				Native.send("GameServices.Leaderboards.showAll");
			}
		}
	}
}
