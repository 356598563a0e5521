/*
 * Shows ad slot adsIndex while the object is enabled and hides it on disable; when showAtExitIndex
 * is not -1, that slot is hidden meanwhile and shown again on exit.
 */
using UnityEngine;

public class AdsShower : MonoBehaviour {

	public int adsIndex;
	public bool skip = false;
	public int showAtExitIndex = -1;

	void Update () {
	
	}
	
	void OnEnable()
	{
		Debug.Log(gameObject.name + " enable ads " + adsIndex);
		if(PluginScript.Instance != null)
		{
			if (showAtExitIndex != -1)
				PluginScript.Instance.hidePub(showAtExitIndex);
			PluginScript.Instance.showPub(adsIndex);
		}
	}

	void OnDisable()
	{
		// skip only affects disabling: one disable is ignored, then the flag clears.
		if(skip)
		{
			skip = false;
			return;
		}
		Debug.Log(gameObject.name + " disable ads " + adsIndex);
		Debug.Log(gameObject.name + " enable ads " + showAtExitIndex);

		if(PluginScript.Instance != null)
		{
			PluginScript.Instance.hidePub(adsIndex);
			if (showAtExitIndex != -1)
				PluginScript.Instance.showPub(showAtExitIndex);
		}
	}
}
