// Plain stand-in for the maker's phone plugin, written for this project: not the real plugin.
// EventHandler: the behaviour that receives the plugin's callbacks. The game subclasses it
// (CollectionEventManager); the AndroidPlugin stand-in calls these methods on the scene's one.
using UnityEngine;
using System.Collections.Generic;
using AndroidPlugin;

public class EventHandler : MonoBehaviour {

	public virtual void Zalrivia_AppOfTheDayReady(string key) {
	}

	public virtual void GameServices_onSignInFailed() {
	}

	public virtual void GameServices_onSignInSucceeded() {
	}

	public virtual void GameServices_onSignInCanceled() {
	}

	public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) {
	}

	public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) {
	}

	public virtual void GameServices_onLeaderboardsScoresLoaded(int statusCode, List<GameServices.Leaderboards.Score> scores) {
	}

	public virtual void GameServices_onAchievementsLoaded(int statusCode, List<GameServices.Achievements.Achievement> data) {
	}

	public virtual void Inapp_onItemPurchaseOK(string itemId) {
	}

	public virtual void Inapp_onItemPurchaseNOK(string itemId) {
	}

	public virtual void Inapp_onItemPurchaseRefunded(string itemId) {
	}
}
