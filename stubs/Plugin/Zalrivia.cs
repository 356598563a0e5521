// Plain stand-in for the maker's phone plugin, written for this project: not the real plugin.
// Zalrivia: the cross-promotion service (app of the day).
namespace AndroidPlugin {

	public static class Zalrivia {

		/// <summary>
		/// Asks for today's offer. The answer comes back through Zalrivia_AppOfTheDayReady: the
		/// offer in the environment variable CHECKERS_APP_OF_THE_DAY, else "NOAPPOFDAY".
		/// </summary>
		public static void sendAppOfTheDay() {
			Native.send("Zalrivia.sendAppOfTheDay");
			string offer = System.Environment.GetEnvironmentVariable("CHECKERS_APP_OF_THE_DAY");
			if (string.IsNullOrEmpty(offer)) {
				offer = "NOAPPOFDAY";
			}
			Native.callback("Zalrivia_AppOfTheDayReady", h => h.Zalrivia_AppOfTheDayReady(offer));
		}

		public static void logAppOfDayClick(string idAppOfDay) {
			Native.send("Zalrivia.logAppOfDayClick " + idAppOfDay);
		}
	}
}
