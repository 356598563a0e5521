/*
 * Rating prompt that, while active, switches rules.uistate to InRate, blocks piece touches and
 * mutes other UICameras. rate opens the app's store page and closes the dialog, and hide just
 * closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogRate : MonoBehaviour {

	private List<int> savedMasks;
	public UICamera mycam;
	public Camera[] cameras;
	CheckersRules.UIState previousState;
	
	public CheckersRules rules;
	void OnEnable()
	{
		// The current state is saved before being overwritten, so OnDisable puts back whatever
		// state was current rather than a fixed one.
		previousState = rules.uistate;
		rules.uistate = CheckersRules.UIState.InRate;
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
		rules.uistate = previousState;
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
	
	void rate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id="+PluginScript.Instance.getPName());
		gameObject.SetActive(false);
	}
	
	public void hide()
	{
		gameObject.SetActive(false);
	}
}
