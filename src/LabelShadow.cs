using UnityEngine;

public class LabelShadow : MonoBehaviour {
	public UILabel label;
	UILabel shadowLabel;
	string lastText=string.Empty;
	// Use this for initialization
	void Start () {
		shadowLabel = gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		string text = label.text;
		// Copies only when the text changes, so the shadow label is not rewritten every frame.
		if(!lastText.Equals(text))
		{
			lastText=text;
			shadowLabel.text=text;
		}
	}
}
