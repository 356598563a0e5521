/*
 * Sets every UIRoot to a fixed height that keeps minWidth virtual pixels across the screen; for
 * example, a minWidth of 720 on a 1080x1920 screen gives 1280.
 */
using UnityEngine;

public class uiroot2 : MonoBehaviour {

	public int minWidth;
	// Use this for initialization
	void Start () {
		foreach( UIRoot ui in UIRoot.list) {
			ui.manualHeight = (Screen.height*minWidth)/Screen.width;
			ui.scalingStyle = UIRoot.Scaling.FixedSize;
			Debug.Log(" screen width = "+Screen.width+" / "+(ui.pixelSizeAdjustment*Screen.width));
		}
		Debug.Log("");
	}
}
