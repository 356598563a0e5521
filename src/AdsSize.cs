/*
 * On its first frame, sizes a band at the bottom of the viewport, moves audessus to the band's top
 * edge and limits clipCamera to the area above it, then removes this component.
 */
using UnityEngine;

public class AdsSize : MonoBehaviour {

	public GameObject audessus;
	public UICamera camera;
	public UICamera clipCamera;

	void Update () {
		float actionBarHeight;
		
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass cUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics");
			AndroidJavaObject actualActivity = cUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject wManager = actualActivity.Call<AndroidJavaObject>("getWindowManager");
			AndroidJavaObject defaultDisplay = wManager.Call<AndroidJavaObject>("getDefaultDisplay");
			defaultDisplay.Call("getMetrics", metrics);
			float density = metrics.Get<float>("density");
			int hpixel = metrics.Get<int>("heightPixels");
			if (Utils.isTablet) {
				// Turns a fixed height in density-independent units into a viewport fraction: a
				// phone with density 2 and 1920 pixels height gives 52*2/1920 ≈ 0.054.
				actionBarHeight = 90 * density / hpixel;
			} else {
				actionBarHeight = 52 * density / hpixel;
			}
		} 
		else
		{
			actionBarHeight = 0.1f;
		}

		Rect r = new Rect(0f,actionBarHeight, 1f,1f-actionBarHeight);
		audessus.transform.position = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(0.5f, actionBarHeight));
		clipCamera.GetComponent<Camera>().rect = r;
		Destroy(this);
	}
}
