/*
 * On click, opens the plugin's other-games or more-games screen, and shows an interstitial only on
 * the first click since Awake.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {
	public bool otherGames;

	bool nointerstitiel;
	
	void Awake()
	{
		nointerstitiel = false;

	}
	void OnClick()
	{
		if(otherGames)
		{
			PluginScript.Instance.showOtherGames();
		}
		else
		{
			PluginScript.Instance.showMoreGames();
		}

		if(!nointerstitiel) PluginScript.Instance.InterstitielShow();

		nointerstitiel = true;
	}
}
