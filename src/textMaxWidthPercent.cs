/*
 * At Start, sets the label's line width to fraction w of the screen width, adjusted by UIRoot's
 * pixel size factor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class textMaxWidthPercent : MonoBehaviour {

	public float w;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<UILabel>().lineWidth=(int)(Screen.width*w*UIRoot.GetPixelSizeAdjustment(gameObject));
	}
}
