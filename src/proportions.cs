/*
 * In the editor only, since it destroys itself when playing, rescales the object so its larger
 * side becomes 100 and the other keeps the ratio. Sizes come from the sprite's pixel-perfect
 * scale, or else the texture's pixel size; e.g. 300×150 becomes 100×50.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class proportions : MonoBehaviour {

	UITexture t;
	UISprite s;
	public bool debug=false;
	// Use this for initialization
	void Start () {
		if(Application.isPlaying)
		{
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(t==null) t = gameObject.GetComponent<UITexture>();
		if(s==null) s = gameObject.GetComponent<UISprite>();
		float x,y;
		if(s!=null)
		{
			s.MakePixelPerfect();
			x = transform.localScale.x;
			y = transform.localScale.y;
		}
		else
		{
			x=t.mainTexture.width;
			y=t.mainTexture.height;
		}
		if(debug)
			Debug.Log("width : "+x+"height : "+y);
		float max = Mathf.Max(x,y);
		transform.localScale = new Vector3(x*100/max,y*100/max,1);

	}
}
