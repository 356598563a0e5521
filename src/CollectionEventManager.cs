/*
 * Receives the platform plugin's callbacks by overriding EventHandler and passes each one on.
 * Sign-in outcomes are re-raised as static events, which start with an empty delegate so raising
 * them with no subscriber does nothing. Saved-state load and conflict callbacks go to the Cloud
 * singleton, and achievement progress is stored in achievments_step under iOS ids. Purchase
 * results go to PluginScript.Instance.transaction, and leaderboard scores are only logged.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System;
using AndroidPlugin;

public class CollectionEventManager : EventHandler {

	//EventAchievementsLoaded event es llamado nada mas entrar en el script, actualiza el diccionario de achievements
	public static Dictionary<string, int> achievments_step = new Dictionary<string, int> ();

	public static event System.Action eventGameServices_onSignInFailed = delegate{};
	public static event System.Action eventGameServices_onSignInSucceeded = delegate{};
	public static event System.Action eventGameServices_onSignInCanceled = delegate{};
	public static event System.Action onAchievmentsSync = delegate{};



	override
	public void Zalrivia_AppOfTheDayReady(string key)
	{
		Debug.Log("Appofday dispo : " + key);
		// The key is handed to the first AppOfTheDayU5 found in the loaded scenes.
		FindObjectOfType<AppOfTheDayU5> ().AppOfTheDayReady (key);
	}



	override
	public void GameServices_onSignInFailed()
	{
		eventGameServices_onSignInFailed();
	}
	
	override
	public void GameServices_onSignInSucceeded()
	{
		eventGameServices_onSignInSucceeded();
	}
	
	override
	public void GameServices_onSignInCanceled()
	{
		eventGameServices_onSignInCanceled();
	}

	#region Cloud update

	override
	public void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) 
	{
        // Cloud.I finds the instance if none is cached, so this works even before the Cloud's
        // Awake has run.
        Cloud.I.GameServices_onStateConflict(stateKey, resolvedVersion, localData, serverData);
	}
	
	
	override
	public void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data ) 
	{
        Cloud.I.GameServices_onStateLoaded(statusCode, stateKey, data);
	}
	#endregion



	override
	public void GameServices_onLeaderboardsScoresLoaded(int statusCode, List<GameServices.Leaderboards.Score> scores)
	{
		Debug.Log("GameServices_onLeaderboardsScoresLoaded (" + statusCode + ", ...)");
		foreach(GameServices.Leaderboards.Score s in scores)
		{
			Debug.Log("classement : " + s.displayRank + " " + s.displayScore + " " + s.mine + " " + s.scoreHolderDisplayName );
		}
	}

	override
	public void GameServices_onAchievementsLoaded(int statusCode, List<GameServices.Achievements.Achievement> data)
	{
		Debug.Log("GameServices_onAchievementsLoaded (" + statusCode + ", ...)");
		foreach(GameServices.Achievements.Achievement a in data)
		{
			// The plugin reports Android ids. The matching entry in listAchievements supplies the
			// iOS id used as the dictionary key.
			PluginProps.Achievement plugAchiv = PluginScript.Instance.listAchievements.Find(x=> x.idAndroid.Equals(a.id));
			string idIOS = plugAchiv.idIOS;
			// A known id has its step count replaced, not added to, so repeated loads keep only
			// the latest progress.
			if(achievments_step.ContainsKey(idIOS))
			{
				achievments_step[idIOS] = a.currentSteps;
			}
			else
			{
				achievments_step.Add(idIOS, a.currentSteps);
			}
		}

		// Raised once, after the whole list has been stored, so a listener sees every achievement
		// updated together.
		onAchievmentsSync();
	}

	override
	public void Inapp_onItemPurchaseOK(string itemId)
	{
		Debug.Log("Inapp_onItemPurchaseOK (" + itemId + ")");
		// Only a successful purchase passes true. Failure and refund both pass false and differ
		// only by their InAppType.
		PluginScript.Instance.transaction (true, PluginProps.InAppType.InAppBuyed, itemId);
	}
	override
	public void Inapp_onItemPurchaseNOK(string itemId)
	{
		PluginScript.Instance.transaction (false, PluginProps.InAppType.InAppFailed, itemId);
		Debug.Log("Inapp_onItemPurchaseNOK (" + itemId + ")");
	}
	override
	public void Inapp_onItemPurchaseRefunded(string itemId)
	{
		PluginScript.Instance.transaction (false, PluginProps.InAppType.InAppRefound, itemId);
		Debug.Log("Inapp_onItemPurchaseRefunded (" + itemId + ")");
	}

}
