/*
 * Drives the statistics screen: a difficulty choice feeds StatPart's static difficulty and fills
 * the total labels, and a confirmation panel clears all statistics and ratings.
 */
using UnityEngine;

public class StatsScript : MonoBehaviour {

	public GameObject totalContainer;
	public UILabel totalScoreWin;
	public UILabel totalScoreLost;
	public UILabel totalScoreDraw;		
	public UILabel totalScoreWinPercent;
	public UILabel totalScoreLostPercent;
	public UILabel totalScoreDrawPercent;	
	private string difficulty;
	public GameObject delgame;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape closes the delete confirmation if open, otherwise returns home.
		if(Input.GetKeyDown(KeyCode.Escape))
		{	
			if(delgame.activeSelf)
				OnCancelDelete();
			else
				LoadSceneScript.LoadLevel("home");
		}
	}

	public void onChangeDifficulty(object o) {
		string s = (string)o;
		difficulty = s;
		// This also makes each StatPart bar reload its counts on its next Update.
		StatPart.difficulty = int.Parse(s);

		int nbgames = StatPart.nbgames();
		int nbwon = StatPart.nbwon();
		int nbdraw = StatPart.nbdraw();
		int nblost = nbgames - nbwon - nbdraw;
		Debug.Log("nbgames="+nbgames+ " won="+nbwon);
		if (nbgames == 0) {
			totalContainer.SetActive(false);
		} else {
			totalContainer.SetActive(true);
			totalScoreWin.text = "" + nbwon;
			totalScoreLost.text = "" + nblost;
			totalScoreDraw.text = "" + nbdraw;			
			// Integer division rounds down, so 1 of 3 each shows 33% and the three may total below
			// 100.
			totalScoreWinPercent.text = "" + nbwon*100/nbgames+"%";
			totalScoreLostPercent.text = "" + nblost*100/nbgames+"%";
			totalScoreDrawPercent.text = "" + nbdraw*100/nbgames+"%";
		}
	}

	public void onBackButton() {
		LoadSceneScript.LoadLevel("home");
	}

	public void OnDelete()
	{	
		StatPart.reset();
		eloManager.reset();
		eloManager eloMgr = GetComponentInChildren<eloManager>();
		// Re-runs the child eloManager's OnEnable, then refreshes totals for the last chosen
		// difficulty.
		eloMgr.SendMessage("OnEnable");
		onChangeDifficulty(difficulty);
		delgame.SetActive(false);
	}

	public void OnCancelDelete()
	{
		delgame.SetActive(false);
	}

	public void onReset() {
		delgame.SetActive(true);
	}
}
