/*
 * Keeps per-difficulty game statistics in PlayerPrefs and draws one day's wins, draws and losses
 * as a stacked bar. The static methods won, draw and start each bump three counters, for today,
 * all time and the current week, keyed by the static difficulty, then notify eloManager. Each
 * enabled bar registers in a shared list and reloads its counts in Update when the static
 * difficulty differs from its own copy; all bars share the static max so they scale together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StatPart : MonoBehaviour {

	private  const int barWidth = 48;
	/// <summary>
	/// Largest stacked total among bars, shared by every instance so all bars use one scale.
	/// </summary>
	public static int max = 0;

	public int value_1 = 0;
	public int value_2 = 0;
	public int value_3 = 0;
	public string labelStr;
	public UILabel label;
	public UISprite box1;
	public UISprite box2;
	public UISprite box3;
	public UISprite bg;

	public int daysAgo = 0;
	private static List<StatPart> list = new List<StatPart>();
	public static int difficulty = 0;
	public int difficulty_self = -1;

	/// <summary>
	/// Win key for the day ago days back: difficulty 2 on day 45 gives "2_score_45_" followed by
	/// the year; draw and start keys add the prefixes "draw_" and "start".
	/// </summary>
	public static string prefKey(int ago) {
		DateTime date = DateTime.Now.AddDays(-ago);
		int day = date.DayOfYear;
		int year = date.Year;
		return difficulty+"_score_"+day+"_"+year;
	}
	
	public static string prefKeyWeek() {
		DateTime date = DateTime.Now;
		// Steps back to the week's Sunday, as DayOfWeek counts Sunday as 0: a Wednesday goes back
		// 3 days, so all days of a week share one key.
		date = date.AddDays(-(int)date.DayOfWeek);
		int day = date.DayOfYear;
		int year = date.Year;
		return difficulty + "_scoreWeek_" + day + "_" + year;		
	}
		
	public static string prefKey() {
		return difficulty+"_score";
	}

	void resetVals() {
		value_1 = PlayerPrefs.GetInt(prefKey(daysAgo));
		value_2 = PlayerPrefs.GetInt("draw_"+prefKey(daysAgo));
		// Losses are starts minus wins minus draws, so a game started but never won or drawn
		// counts as lost.
		value_3 = PlayerPrefs.GetInt("start"+prefKey(daysAgo))-value_1-value_2;
	}

	// Use this for initialization
	void Start () {
		resetVals();
		label.text = TextManager.translate[DateTime.Now.AddDays(-daysAgo).DayOfWeek.ToString()];
		box1.color = Color.green;
		box2.color = Color.blue;
		box3.color = Color.red;
	}
	
	// Update is called once per frame
	void Update () {
		if (difficulty != difficulty_self) {
			Debug.Log("changing difficulty ("+difficulty+")");
			resetVals();
			difficulty_self = difficulty;
			// After a difficulty change max restarts from this bar's total; other bars raise it in
			// their own Update.
			max = value_1+value_2+value_3;
		}

		if (value_1 + value_2 + value_3 > max) {
			max=value_1+value_2+value_3;
		}

		float maxHeight = bg.transform.localScale.y * 0.35f;
		
		// Above the fixed 50, the tallest bar reaches 35% of the background height.
		float v1 = max==0?0.001f:(0.001f + value_1*maxHeight/max);
		float v2 = max==0?0.001f:(0.001f + value_2*maxHeight/max);
		float v3 = max==0?0.001f:(0.001f + value_3*maxHeight/max);
		
		box1.enabled = value_1!=0;
		box2.enabled = value_2!=0;
		box3.enabled = value_3!=0;

		box1.transform.localScale = new Vector3(barWidth,v1+50f,1f);
		box2.transform.localScale = new Vector3(barWidth,v2+50f,1f);
		box3.transform.localScale = new Vector3(barWidth,v3+50f,1f);
		
		// Stacks the bars: box2 starts where box1's height ends, and box3 above box2.
		box2.transform.localPosition = box1.transform.localPosition + Vector3.up * v1;
		box3.transform.localPosition = box2.transform.localPosition + Vector3.up * v2;
		
		// Each day gets three depth slots: today uses 60 to 62, yesterday 57 to 59.
		box1.depth = 60 - daysAgo*3;
		box2.depth = box1.depth + 1;
		box3.depth = box1.depth + 2;
	}
	public static void won(CheckersRules rules) {
		Debug.Log("won difficulty = " + difficulty);

		int n = PlayerPrefs.GetInt(prefKey(0));
		PlayerPrefs.SetInt(prefKey(0), n+1);
		n = PlayerPrefs.GetInt(prefKey());

		{
			PlayerPrefs.SetInt(prefKey(), n+1);

			// n is the win count before this win, so the rating prompt comes on the 7th, 14th,
			// 21st win and so on, unless neverask4rate is 1.
			if(n%7 == 6 && PlayerPrefs.GetInt("neverask4rate") != 1)
			{
				// Android and the Windows editor show the in-game rate panel; other platforms go
				// through the plugin.
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
					rules.ui.rate.gameObject.SetActive(true);
				else if(PluginScript.Instance != null)
					PluginScript.Instance.showAsk4Rate();
			}
		}

		Debug.Log("won exwon = " + n);
		n = PlayerPrefs.GetInt(prefKeyWeek());
		PlayerPrefs.SetInt(prefKeyWeek(), n+1);
		Debug.Log("end won difficulty = " + difficulty);
		PlayerPrefs.Save();
		eloManager.won();
	}

	public static void draw() {
		Debug.Log("draw");
		int n = PlayerPrefs.GetInt("draw_"+prefKey(0));
		PlayerPrefs.SetInt("draw_"+prefKey(0), n+1);
		n = PlayerPrefs.GetInt("draw_"+prefKey());
		PlayerPrefs.SetInt("draw_"+prefKey(), n+1);
		n = PlayerPrefs.GetInt("draw_"+prefKeyWeek());
		PlayerPrefs.SetInt("draw_"+prefKeyWeek(), n+1);
		PlayerPrefs.Save();
		eloManager.draw();
	}
	
	public static void start() {
		Debug.Log("new game");
		int n = PlayerPrefs.GetInt("start"+prefKey(0));
		PlayerPrefs.SetInt("start"+prefKey(0), n+1);
		n = PlayerPrefs.GetInt("start"+prefKey());
		PlayerPrefs.SetInt("start"+prefKey(), n+1);
		n = PlayerPrefs.GetInt("start"+prefKeyWeek());
		PlayerPrefs.SetInt("start"+prefKeyWeek(), n+1);
		PlayerPrefs.Save();
		eloManager.startGame(eloManager.eloofIA(difficulty));
	}

	public static int percent() {
		int won = PlayerPrefs.GetInt(prefKey());
		int total = PlayerPrefs.GetInt("start"+prefKey());
		if(total == 0)
			return -1;
		// Rounded down, or -1 when no game was started: 2 wins of 3 gives 66.
		return won * 100 / total;
	}

	public static int percentWeek() {
		int won = PlayerPrefs.GetInt(prefKeyWeek());
		int total = PlayerPrefs.GetInt("start"+prefKeyWeek());
		if(total == 0)
			return -1;
		return won * 100 / total;
	}

	public static int nbgames() {
		return PlayerPrefs.GetInt("start"+prefKey());
	}
	public static int nbdraw() {
		return PlayerPrefs.GetInt("draw_"+prefKey());
	}
	public static int nbwon() {
		return PlayerPrefs.GetInt(prefKey());
	}
		
	/// <summary>
	/// Clears this bar's day keys for the static difficulty, not difficulty_self, and empties the
	/// shared max.
	/// </summary>
	public void resetMe() {
		Debug.Log("reset " + daysAgo + " " + difficulty_self);
		value_1 = 0;
		value_2 = 0;
		value_3 = 0;
		max = 0;
		PlayerPrefs.SetInt("start"+prefKey(daysAgo), 0);
		PlayerPrefs.SetInt("draw_"+prefKey(daysAgo), 0);
		PlayerPrefs.SetInt(prefKey(daysAgo), 0);
		PlayerPrefs.SetInt("start"+prefKey(daysAgo), 0);
		PlayerPrefs.SetInt("draw_"+prefKey(daysAgo), 0);
		PlayerPrefs.SetInt(prefKey(daysAgo), 0);
		box1.enabled = false;
		box2.enabled = false;
		box3.enabled = false;
	}

	public static void reset() {
		// Clears difficulties 0 to 9, then puts the static difficulty back.
		int exDifficulty = difficulty;
		for (int i = 0; i < 10; i++) {
			difficulty = i; // pour reset toute les difficultees
			foreach (StatPart sp in list) {
				sp.difficulty_self = i;
				sp.resetMe();
			}
			// Total and week keys are cleared for each difficulty; day keys only for the days
			// shown by registered bars.
			PlayerPrefs.SetInt("start"+prefKeyWeek(), 0);
			PlayerPrefs.SetInt("start"+prefKey(), 0);
			PlayerPrefs.SetInt(prefKeyWeek(), 0);
			PlayerPrefs.SetInt(prefKey(), 0);
			PlayerPrefs.SetInt("draw_"+prefKeyWeek(), 0);
			PlayerPrefs.SetInt("draw_"+prefKey(), 0);
		}
		difficulty = exDifficulty;
		// Matching each copy to the restored difficulty stops Update from reloading, so bars stay
		// empty until the difficulty changes.
		foreach (StatPart sp in list) {
			sp.difficulty_self = difficulty;
		}
		PlayerPrefs.Save();
	}


	void OnEnable () {
		list.Add(this);
	}
	void OnDisable () {
		list.Remove(this);
	}
}
