using UnityEngine;

public class LabelShadow : MonoBehaviour {
	public UILabel label;
	UILabel t;
	string s=string.Empty;
	// Use this for initialization
	void Start () {
		t = gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		string ss = label.text;
		// Copies only when the text changes, so the shadow label is not rewritten every frame.
		if(!s.Equals(ss))
		{
			s=ss;
			t.text=ss;
		}
	}
}
