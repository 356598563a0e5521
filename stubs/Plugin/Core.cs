// Plain stand-in for the maker's phone plugin, written for this project: not the real plugin.
// Core: the plugin's device questions.
namespace AndroidPlugin {

	public static class Core {

		/// <summary>
		/// This is never the Amazon edition.
		/// </summary>
		public static bool IsAmazon() {
			return false;
		}
	}
}
