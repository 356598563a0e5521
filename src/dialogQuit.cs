/*
 * Confirmation dialog that blocks piece touches and mutes every other UICamera while active, then
 * restores each saved mask on disable. onCancel just closes the dialog. onHome quits the
 * application when quit is set; otherwise it clears the last_game preference and loads the home
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogQuit : MonoBehaviour {

	private List<int> savedMasks;
	public bool quit;
	public UICamera mycam;
	public Camera[] cameras;
	// Use this for initialization
	void Start () {
	}

	void Update()
	{
	}

	void OnEnable()
	{
		Piece.touch_enabled = false;
	Debug.Log("enable");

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
	
	void OnDisable()
	{
		Piece.touch_enabled = true;
		Debug.Log("disable");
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
	


	public void onCancel()
	{
		Debug.Log("OnCancel");
		gameObject.SetActive(false);
	}
	public void onHome()
	{
		Debug.Log("onHome");
		if(quit)
		{
			Application.Quit();
		}
		else
		{
			PlayerPrefs.SetInt("last_game", 0);
			// Sets skip on an AdsShower attached to this same object, if there is one, before the
			// home scene loads.
			if(GetComponent<AdsShower>() != null)GetComponent<AdsShower>().skip = true;
			LoadSceneScript.LoadLevel("home");
		}
	}
}
