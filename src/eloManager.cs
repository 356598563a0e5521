/*
 * Keeps the player's Elo rating and game count in static fields backed by PlayerPrefs. startGame
 * works out the ratings for a win, draw or loss against an AI rating and saves the loss value at
 * once, so the game stays counted as lost unless won or draw later writes their value. OnEnable
 * shows the current rating and the three deltas on labels.
 */
using UnityEngine;

public class eloManager : MonoBehaviour {
	static int eloPoint_;
	static int ngame;

    public UILabel wonLabel;
    static int wonValAdd;
    static int wonVal;

    public UILabel drawLabel;
    static int drawVal;
    static int drawValAdd;

    public UILabel lostLabel;
    static int lostVal;
    static int lostValAdd;

    public UILabel currentLabel;

    

	public static int eloPoint(){
		// Zero means not loaded yet; a stored 0 or a missing key falls back to 1199.
		if (eloPoint_ == 0) {
			eloPoint_ = PlayerPrefs.GetInt("EloPoint");
			ngame = PlayerPrefs.GetInt("EloNgame");
		}
		if (eloPoint_ == 0)
			eloPoint_ = 1199;
		return eloPoint_;
	}
	public static void reset() {
		eloPoint_ = 1199;
		PlayerPrefs.SetInt("EloPoint", eloPoint_);
		PlayerPrefs.SetInt ("EloNgame", 0);
		PlayerPrefs.Save ();
	}
	public static void won() {
		eloPoint_ = wonVal;
		PlayerPrefs.SetInt ("EloPoint", wonVal);
		PlayerPrefs.Save ();
	}

	public static void draw() {
		eloPoint_ = drawVal;
		PlayerPrefs.SetInt("EloPoint", drawVal);
		PlayerPrefs.Save ();
	}
	

	
	public static void startGame(int eloIA) {
		eloPoint();
		float diff = eloPoint_ - eloIA;
		if ( diff >  400f )
			diff = 400f;
		if ( diff < -400f )
			diff = -400f;
		// Expected score E_1 = 1 / (1 + 10^(-diff/400)), with diff clamped to ±400; for example,
		// 1199 against an AI of 1200 gives diff -1 and E_1 of about 0.499.
		float E_1 = 1f / (1f + Mathf.Exp(Mathf.Log(10) * (0-diff) / 400));
		
		// K is 30 for the first 30 games, then 15 below 2400 and 10 at or above it.
		int K = (ngame < 30 ) ? 30 : (eloPoint_ < 2400 ) ? 15 : 10;
		
		// The casts truncate toward zero: with K 30 and E_1 0.499, a win adds 15, a draw adds 0
		// and a loss adds -14.
		wonValAdd = (int)(K * (1-E_1));
        drawValAdd = (int)(K * (0.5f-E_1));
        lostValAdd = (int)(K * (0-E_1));

		wonVal = eloPoint_ + wonValAdd;
        drawVal = eloPoint_ + drawValAdd;
		lostVal = eloPoint_ + lostValAdd;

        eloPoint_ = lostVal;
		PlayerPrefs.SetInt ("EloPoint", lostVal);
		ngame++;
		PlayerPrefs.SetInt ("EloNgame", ngame);
		PlayerPrefs.Save ();
	}
    void OnEnable() {
        eloPoint();
        if ( currentLabel != null )
            currentLabel.text = "" + eloPoint_ + " " + TextManager.translate["points"];
        if ( lostLabel != null )
            lostLabel.text = "" + (lostValAdd) + " " + TextManager.translate["points"];
        if ( drawLabel != null )
            drawLabel.text = "" + (drawValAdd<0?"":"+") + (drawValAdd) + " " +  TextManager.translate["points"];
        if ( wonLabel != null )
            wonLabel.text = "+" + wonValAdd+ " " + TextManager.translate["points"];
    }


    /// <summary>
    /// Any level not listed maps to 1000.
    /// </summary>
    public static int eloofIA(int ia) {
        if ( ia == (int)DifficultyMaster.Level.Easy )
            return 800;
        if ( ia == (int)DifficultyMaster.Level.Medium )
            return 1200;
        if ( ia == (int)DifficultyMaster.Level.Hard )
            return 1800;
        if ( ia == (int)DifficultyMaster.Level.Master )
            return 2200;
        return 1000;
    }

    /// <summary>
    /// Out-of-range indices are clamped to the first or last name before translation.
    /// </summary>
    public static string aiName(int ia){
        string[] names = {"Easy","Medium", "Hard", "Master" };
        if ( ia < 0 )
            ia = 0;
        if ( ia >= names.Length )
            ia = names.Length -1;
        return TextManager.translate[names[ia]];
    }
}
