// Plain stand-in for the maker's phone plugin, written for this project: not the real plugin.
// PluginScript: the plugin's behaviour in the scene. Each member prints what it would send to the
// phone; nothing is shown, tracked or bought. Billing answers unpaid: nothing reports a purchase.
using UnityEngine;
using System.Collections.Generic;
using AndroidPlugin;

public class PluginScript : MonoBehaviour {

	public static PluginScript Instance;

	/// <summary>
	/// What the stand-in printed, one message a line, for the tests to read.
	/// </summary>
	public static List<string> sent = new List<string>();

	/// <summary>
	/// Forgets what was printed, signs out and empties the stand-in's cloud state and achievement
	/// steps: a fresh start for a test.
	/// </summary>
	public static void ResetStandIn() {
		sent.Clear();
		GameServices.reset();
	}

	/// <summary>
	/// The achievements the plugin knows, each with its Android and iOS id.
	/// </summary>
	public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();

	/// <summary>
	/// The application's package name, as getPName answers it.
	/// </summary>
	public string packageName = "com.renrivan.game.Checkers2";

	void Awake() {
		Instance = this;
	}

	public string getPName() {
		return packageName;
	}

	public void track(string page) {
		Native.send("track " + page);
	}

	/// <summary>
	/// Unlocks an achievement, by the id the game uses.
	/// </summary>
	public void submitAchievement(string id) {
		Native.send("submitAchievement " + id);
	}

	/// <summary>
	/// Adds steps to an incremental achievement; GameServices.Achievements.load reports them.
	/// </summary>
	public void submitAchievementIncrement(string id, int steps) {
		Native.send("submitAchievementIncrement " + id + " " + steps);
		GameServices.Achievements.increment(id, steps);
	}

	public void submitScore(string leaderboard, int score) {
		Native.send("submitScore " + leaderboard + " " + score);
	}

	public void showPub(int index) {
		Native.send("showPub " + index);
	}

	public void hidePub(int index) {
		Native.send("hidePub " + index);
	}

	public void InterstitielShow() {
		Native.send("InterstitielShow");
	}

	public void showPromo() {
		Native.send("showPromo");
	}

	public void showMoreGames() {
		Native.send("showMoreGames");
	}

	public void showOtherGames() {
		Native.send("showOtherGames");
	}

	public void showAsk4Rate() {
		Native.send("showAsk4Rate");
	}

	public void showFacebook(string pageId) {
		Native.send("showFacebook " + pageId);
	}

	public void share(string text, string subject, string title, string url) {
		Native.send("share \"" + text + "\" subject \"" + subject + "\" title \"" + title + "\" url " + url);
	}

	/// <summary>
	/// Passes a billing result on to the store side.
	/// </summary>
	public void transaction(bool ok, PluginProps.InAppType type, string itemId) {
		Native.send("transaction " + ok + " " + type + " " + itemId);
	}
}
