using UnityEngine;

public class SameTexture : MonoBehaviour {
	public UITexture tex1;
	public UITexture tex2;
	// Use this for initialization
	void Start () {
		// Falls back to this object's own texture when no target is set.
		if(tex2==null) tex2=GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		tex2.mainTexture = tex1.mainTexture;
	}
}
