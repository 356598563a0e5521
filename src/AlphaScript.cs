/*
 * Fades every child label, sprite, sliced sprite and texture from originAlpha to 0 when hide is
 * set, or to 1 otherwise, over timeAnim seconds after a dec delay.
 */
using UnityEngine;

public class AlphaScript : MonoBehaviour {

	public bool hide = false;
	UILabel[] label;
	UISprite[] sprite;
	UITexture[] textures;
	UISlicedSprite[] slicedsprite;
	public float originAlpha;
	float start;
	public float timeAnim = 2f;
	public float dec = 0;
	// Use this for initialization
	void OnEnable () {
		label = GetComponentsInChildren<UILabel>();
		sprite = GetComponentsInChildren<UISprite>();
		textures = GetComponentsInChildren<UITexture>();
		slicedsprite = GetComponentsInChildren<UISlicedSprite>();
		start = Time.time + dec;
		// Children added after enabling are not faded; this direct call applies the start alpha at
		// once.
		Update ();
	}
	
	// Update is called once per frame
	void Update () {
		float t = ((Time.time - start)/timeAnim);
		if (t > 1f) t = 1f;
		if (t < 0f) t = 0f;
		float alpha;
		if (hide) {
			alpha = originAlpha * (1f-t);
		} else {
			// With originAlpha 0.2 at t 0.5: 0.2*0.5+0.5 = 0.6.
			alpha = originAlpha * (1f-t) + t;
		}
		foreach (UILabel l in label) { l.alpha = alpha; }
		foreach (UISprite l in sprite) { l.alpha = alpha; }
		foreach (UISlicedSprite l in slicedsprite) { l.alpha = alpha; }
		foreach (UITexture l in textures) { l.alpha = alpha; }
	}
}
