using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Modal prompt to resume the last game. While shown, it blocks touches on the board and on every
/// other UI camera.
/// </summary>
public class dialogContinue : MonoBehaviour {

	private List<int> savedMasks;
	public UICamera mycam;
	public Camera[] cameras;
	int frameCount;
	public UITweener tw;
	
	// Use this for initialization
	void Start () {
	}

	void Update()
	{
		frameCount++;
		// Runs on the first frame only. It hides the dialog when no saved game is flagged.
		if(frameCount == 1 && PlayerPrefs.GetInt("last_game")==0)
		{
			hide_continue_last_game_aux();
		}
	}

	void OnEnable()
	{
		Piece.touch_enabled = false;
		
		savedMasks = new List<int>();
		// The same array is walked again on disable so that saved masks pair up in order.
		cameras = Camera.allCameras;
		foreach (Camera camera in cameras)
		{
			UICamera ui = camera.gameObject.GetComponent<UICamera>();
			// One saved mask per camera, so that OnDisable can step over a destroyed one.
			savedMasks.Add(ui == null ? 0 : (int)ui.eventReceiverMask);
			if (ui == null) continue;
			if (ui == mycam) continue;
			// A mask of 0 stops that camera from receiving UI events until OnDisable puts it back.
			ui.eventReceiverMask = 0;
		}
	}
	
	void OnDisable()
	{
		Piece.touch_enabled = true;
		
		int index = 0;
		foreach (Camera camera in cameras)
		{
			// A camera destroyed in the meantime is skipped along with its saved mask.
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
	public void hide_continue_last_game()
	{
		PlayerPrefs.SetInt("last_game", 0);
		PlayerPrefs.Save();
		// The tween is expected to finish by hiding the dialog, so the flag is cleared first.
		tw.enabled = true;
	}
	public void hide_continue_last_game_aux()
	{
		gameObject.SetActive(false);
	}
}
