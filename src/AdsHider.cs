/*
 * Hides ad slot adsIndex through the PluginScript singleton while the object is enabled and shows
 * it again on disable; with no singleton nothing is sent.
 */
using UnityEngine;

public class AdsHider : MonoBehaviour {

	public int adsIndex;
	public bool skip = false;
	// Use this for initialization
	void Start () {
		if (enabled) OnEnable();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		if(skip) return;
		Debug.Log(gameObject.name + " disable ads " + adsIndex);
		if(PluginScript.Instance != null)
			PluginScript.Instance.hidePub(adsIndex);
	}
	
	void OnDisable()
	{
		// While skip is set, enabling sends nothing; the next disable is also swallowed and clears
		// skip.
		if(skip)
		{
			skip = false;
			return;
		}
		Debug.Log(gameObject.name + " enable ads " + adsIndex);
		if(PluginScript.Instance != null)
			PluginScript.Instance.showPub(adsIndex);
	}
}
