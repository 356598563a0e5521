/*
 * Each frame, in the editor too, sets x and y scale to −2 times the sum of borderLeft's local x
 * position and x scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FillWithMargin : MonoBehaviour {

	public UITexture borderLeft;
	public UITexture board;
	
	// Use this for initialization
	void Start () {
		
	}
	void Update()
	{
		Vector3 dim = -2f* (borderLeft.transform.localPosition +borderLeft.transform.localScale);
		transform.localScale = new Vector3(dim.x,dim.x,1);
		
	}
}
