// Plain stand-in for the maker's phone plugin, written for this project: not the real plugin.
// The plugin ships a MiniJSON namespace; the game only imports it.
namespace MiniJSON {
	internal static class Placeholder {
	}
}
