/*
 * Debug watcher: Start records position and scale, and each Update logs label text changes and
 * logs an error when the transform has moved. It then adopts the new values, so each change is
 * logged once.
 */
using UnityEngine;

public class DONTMOVE : MonoBehaviour {

	Vector3 exp;
	Vector3 exs;
	string text;
	UILabel lbl;
	// Use this for initialization
	void Start () {
		exp = transform.position;
		exs = transform.localScale;
		lbl = GetComponent<UILabel>();
	}

	void OnEnable () {
		Debug.Log("DONTMOVE ENABLE");
	}
	
	// Update is called once per frame
	void Update () {
		if(lbl != null && lbl.text != text) {
			Debug.Log("text changed : " + text + " => " + lbl.text);
			text = lbl.text;
		}
		if(transform.position != exp || transform.localScale != exs) {
			// Requires a parent transform, whose name prefixes the message.
			Debug.LogError(transform.parent.name + "/" + gameObject.name
			               + " moved ! " + transform.position + " != " + exp
			               + " || " + transform.localScale + " != " + exs);
			exp = transform.position;
			exs = transform.localScale;
		}
	}
}
