/*
 * Each frame, in the editor too, sets this camera to a full-width strip of the viewport reaching
 * up to the lower face of the top collider as seen by cameraRenderTop.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraClipBetween : MonoBehaviour {

	public UICamera cameraRenderTop;
	public BoxCollider top;
	public UICamera cameraRenderBottom;
	public BoxCollider bottom;
	
	void Update () {
		Vector3 topMin = top.center - top.size/2f;
		Vector3 bottomMax = bottom.center + bottom.size/2f;
		
		Vector3 point1 = cameraRenderTop.GetComponent<Camera>().WorldToViewportPoint( top.gameObject.transform.TransformPoint(topMin));
		Vector3 point2 = cameraRenderBottom.GetComponent<Camera>().WorldToViewportPoint( bottom.gameObject.transform.TransformPoint(bottomMax));
		// The bottom value is set to 0 here, so the strip always starts at the viewport's bottom
		// edge.
		point2 = new Vector2(0,0);
		UICamera myCam = GetComponent<UICamera>();
		Rect toSet = new Rect(0f,point2.y, 1f,point1.y-point2.y);
		myCam.GetComponent<Camera>().rect = toSet;
	}
}
