/*
 * Keeps a UICheckbox in step with an integer PlayerPrefs entry and passes the checkbox object by
 * SendMessage after loading and after each click.
 */
using UnityEngine;
using System;

public class CheckBoxScript : MonoBehaviour 
{
	UICheckbox box;
	public String pref;
	public bool checkedByDefault;

	public GameObject target;
	public string functionName;

	// Use this for initialization
	void Start () 
	{
		box = GetComponent<UICheckbox>();
		int t = PlayerPrefs.GetInt(pref);
		// An unset key reads as 0 and falls back to checkedByDefault.
		box.isChecked = (t == 0 ? checkedByDefault : (t == 1));
		Send();
	}
	
	void OnClick()
	{
		// Saving 1 or 2 keeps 0 for the never-saved case.
		PlayerPrefs.SetInt(pref, (box.isChecked ? 1 : 2));
		Send();
	}

	void Send()
	{
		if(string.IsNullOrEmpty(functionName))
			return;
		
		if(target == null)
			target = gameObject;

		target.SendMessage(functionName,gameObject,SendMessageOptions.DontRequireReceiver);
	}
}
