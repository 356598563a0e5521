/*
 * Fades a UITexture and/or UISprite on this object in from transparent black toward opaque white,
 * one step each frame.
 */
using UnityEngine;

public class ColorTranslate : MonoBehaviour {
	
	UITexture texture;

	UISprite sprite;
	// Use this for initialization
	void Start () {
		texture = gameObject.GetComponent<UITexture>();
		if(texture!=null)
		{
			texture.color=new Color(0,0,0,0);
		}

		sprite = gameObject.GetComponent<UISprite>();
		if(sprite!=null)
		{
			sprite.color=new Color(0,0,0,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		float relative = 0.05f;
		
		if(texture!=null)
		{
			// Each frame closes 5% of the remaining gap, so after n frames the gap is 0.95^n:
			// about 0.36 after 20 frames, and it never reaches zero.
			texture.color = Color.white*relative + texture.color * (1-relative);
		}

		if(sprite!=null)
		{
			sprite.color = Color.white*relative + sprite.color * (1-relative);
		}
	}
}
