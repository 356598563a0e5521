/*
 * Modal panel for game-services sign-in, achievements and leaderboards. OnEnable plays a scale-in
 * tween, blocks piece touches and mutes every other UICamera, saving one mask per camera so
 * OnDisable can restore them by index. While it is active, Update polls the sign-in state, greys
 * out the two labels and swaps the connect text. hide plays the tween in reverse and deactivates
 * the object when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogPlayServices : MonoBehaviour {

	private List<int> savedMasks;
	public UICamera mycam;
	public Camera[] cameras;
	public UILabel connection;
	public UILabel leaderboards;
	public UILabel achievments;
	public Color gray;
	public TranslatedString connect;
	public TranslatedString disconnect;

	float lastCheck = 0;

	public TweenScale tw;

	void Update()
	{
		// Polls at most every half second rather than every frame. Because lastCheck starts at 0,
		// the first refresh happens once Time.time passes 0.5.
		if(Time.time-lastCheck > 0.5f)
		{
			lastCheck = Time.time;
			bool connected = AndroidPlugin.GameServices.isSignedIn();
			achievments.color = connected == true ? Color.white : gray;
			leaderboards.color = connected == true ? Color.white : gray;
			connection.text = connected == true ? disconnect.str : connect.str;
		}

	}
	
	void OnSignInSignOut()
	{
		if(AndroidPlugin.GameServices.isSignedIn())
		{
			AndroidPlugin.GameServices.signOut();
		}
		else
		{
			AndroidPlugin.GameServices.signIn();
		}
	}
	
	void OnAchievments()
	{
		if(AndroidPlugin.GameServices.isSignedIn())
		{
			AndroidPlugin.GameServices.Achievements.show();
		}
	}

	void OnLeaderboards()
	{
		if(AndroidPlugin.GameServices.isSignedIn())
		{
			AndroidPlugin.GameServices.Leaderboards.showAll();
		}
	}
	// Use this for initialization
	void OnEnable()
	{
		// The tween reports completion by method name, so the same tween serves both showing
		// (finishedLoading) and hiding (hide_aux). Reset before enabling restarts it from the
		// newly set from value.
		tw.callWhenFinished = "finishedLoading";
		tw.from = Vector3.zero;
		tw.to = Vector3.one;
		tw.Reset();
		tw.enabled = true;

		Piece.touch_enabled = false;
		
		savedMasks = new List<int>();
		cameras = Camera.allCameras;
		foreach (Camera camera in cameras)
		{
			UICamera ui = camera.gameObject.GetComponent<UICamera>();
			savedMasks.Add(ui == null ? 0 : (int)ui.eventReceiverMask);
			if (ui == null) continue;
			if (ui == mycam) continue;
			ui.eventReceiverMask = 0;
		}
	}

	void finishedLoading()
	{
		achievments.GetComponent<TextScale>().resize();
		leaderboards.GetComponent<TextScale>().resize();
		connection.GetComponent<TextScale>().resize();
	}

	void OnDisable()
	{
		Debug.Log("disabled");
		Piece.touch_enabled = true;
		
		int index = 0;
		foreach (Camera camera in cameras)
		{
			int mask = savedMasks[index++];
			if (!camera)
				continue;
			
			UICamera ui = camera.gameObject.GetComponent<UICamera>();
			if (ui == null) continue;
			if (ui == mycam) continue;
			ui.eventReceiverMask = mask;
		}
	}
	

	
	private void continue_last_game()
	{
		LoadSceneScript.LoadLevel("ingame");
	}
	public void hide()
	{
		tw.callWhenFinished = "hide_aux";
		tw.from = Vector3.one;
		tw.to = Vector3.zero;
		tw.Reset();
		tw.enabled = true;
	}

	public void hide_aux()
	{
		Debug.Log("aux");
		gameObject.SetActive(false);
	}
}
