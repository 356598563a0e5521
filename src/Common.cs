/*
 * Static helpers that turn off mouse and touch input on every camera's UICamera and pass tracking,
 * achievement and score calls to PluginScript.Instance, doing nothing when it is null.
 */
using UnityEngine;

public class Common : MonoBehaviour {
	
	public static void DisableCameras()
	{
		foreach (Camera  c in Camera.allCameras) {
			UICamera uic=c.gameObject.GetComponent<UICamera>();
			uic.useMouse=false;
			uic.useTouch=false;
		}
		
	}
	public static void track(string url)
	{
		if(PluginScript.Instance!=null)
			PluginScript.Instance.track("/Checkers_version_2"+url);
	}
	
	public static void achievement(string name)
	{
		if(PluginScript.Instance!=null)
		{
			PluginScript.Instance.submitAchievement(name);
			// An achievement is also tracked as the page "/achievment/" plus its name, under the
			// track prefix.
			track("/achievment/"+name);
		}
	}
	public static void submitScore(string name,int val)
	{
		if(PluginScript.Instance!=null)
			PluginScript.Instance.submitScore(name,val);
	}
}
