/*
 * Static helpers that send analytics events through PluginScript.Instance.track as slash-separated
 * paths, with the level part supplied by LevelIdentifier.analystring. The ask-to-rate events also
 * keep a persistent counter in PlayerPrefs so that each prompt is numbered.
 */
using UnityEngine;

public class CommonAnalytics 
{
	private static string ask4rate_status ;
	public static string ask4RatePref = "CommonAnalytics_ASK4RATE_COUNTER";

	/// <summary>
	/// Tracks the count read before the increment and saves count + 1. The first prompt therefore
	/// sends "Ask4Rate/Home/001" and leaves 2 stored.
	/// </summary>
	private static void ask4rate(string s)
	{
		ask4rate_status = s;
		int count = PlayerPrefs.GetInt (ask4RatePref, 1);
		PlayerPrefs.SetInt (ask4RatePref, 1 + count);
		PlayerPrefs.Save();
		PluginScript.Instance.track ("Ask4Rate/" + s + "/"+count.ToString("D3"));
	}

	public static void ShowAsk4RateHome()
	{
		ask4rate ("Home");
	}
	public static void ShowAsk4RateIngame()
	{
		ask4rate ("Ingame");
	}

	/// <summary>
	/// Reads the counter the last prompt already incremented, so an answer to the first prompt
	/// reports "002". The never flag is appended as "never_True" or "never_False".
	/// </summary>
	public static void Ask4RateYes(bool never)
	{
		int count = PlayerPrefs.GetInt (ask4RatePref, 1);
		PluginScript.Instance.track ("Ask4Rate/"+ask4rate_status+"/YES/"+ count.ToString("D3") +"/never_" + never);
	}
	
	public static void Ask4RateNo(bool never)
	{
		int count = PlayerPrefs.GetInt (ask4RatePref, 1);
		PluginScript.Instance.track ("Ask4Rate/"+ask4rate_status+"/NO/" + count.ToString("D3") +"/never_" + never);
	}

	
	public static void LevelToHome( LevelIdentifier level)
	{
		PluginScript.Instance.track ("IngameToHome/" + level.analystring ());
	}
	
	public static void TrackNewGame(LevelIdentifier level)
	{
		PluginScript.Instance.track ("NewGame/" +  level.analystring ());
	}

	public static void TrackGoodJob(LevelIdentifier level, int score)
	{
		// D8 pads the score to eight digits, so a score of 1234 is sent as "00001234".
		PluginScript.Instance.track ("GoodJob/" +  level.analystring () + "/score_" + score.ToString("D8"));
	}

	public static void TrackGameOver(LevelIdentifier level, int score)
	{
		PluginScript.Instance.track ("GameOver/" +  level.analystring () + "/score_" + score.ToString("D8"));
	}

	public static void TrackGameOver(LevelIdentifier level)
	{
		PluginScript.Instance.track ("GameOver/" +  level.analystring ());
	}


	public static void HintAlready(LevelIdentifier level)
	{
		PluginScript.Instance.track ("HintAlready/" +  level.analystring ());
	}


	public static void HintRequestInapp(LevelIdentifier level)
	{
		PluginScript.Instance.track ("HintRequestInapp/" +  level.analystring ());
	}


	public static void HintPaid(LevelIdentifier level)
	{
		PluginScript.Instance.track ("HintPaid/" +  level.analystring ());
	}

	
	public static void HintRequest24(LevelIdentifier level)
	{
		PluginScript.Instance.track ("HintRequest24/" +  level.analystring ());
	}

	
	public static void HintOK24h(LevelIdentifier level)
	{
		PluginScript.Instance.track ("HintOK24h/" +  level.analystring ());
	}

	public static void HintRequestVideo(LevelIdentifier level)
	{
		PluginScript.Instance.track ("HintRequestVideo/" +  level.analystring ());
	}

	public static void HintPlayVideo(LevelIdentifier level)
	{
		PluginScript.Instance.track ("HintPlayVideo/" +  level.analystring ());
	}

	public static void HintOKVideo(LevelIdentifier level)
	{
		PluginScript.Instance.track ("HintOKVideo/" +  level.analystring ());
	}



	/// <summary>
	/// These overloads have no level and send the bare event name followed by a trailing slash.
	/// </summary>
	public static void HintRequestVideo()
	{
		PluginScript.Instance.track ("HintRequestVideo/" );
	}
	
	public static void HintPlayVideo()
	{
		PluginScript.Instance.track ("HintPlayVideo/");
	}
	
	public static void HintOKVideo()
	{
		PluginScript.Instance.track ("HintOKVideo/" );
	}




	/// <summary>
	/// Implemented by level types so the trackers can add a level segment without knowing the level
	/// type.
	/// </summary>
	public interface LevelIdentifier
	{
		string analystring();
	}

}
