/*
 * Every half second, tints its widget light green while game services report signed in and white
 * otherwise, keeping the widget's alpha.
 */
using UnityEngine;
using AndroidPlugin;

public class playservicesStatusColor : MonoBehaviour {
	float lastCheck;
	void Update () {
		if (Time.time - lastCheck > 0.5f) {
			lastCheck = Time.time;
			UIWidget w = GetComponent<UIWidget>();
			w.color = 
				(GameServices.isSignedIn()) 
					? new Color(157/255f, 255/255f, 137/255f, w.alpha )
					: new Color(1, 1, 1, w.alpha);
		}
	}
}
