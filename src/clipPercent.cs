/*
 * Each frame, in the editor too, sets the UIPanel clip range from viewport fractions: the two
 * corners go through the camera into this object's local space and give centre x, centre y, width
 * and height. E.g. left 0.1 and right 0.9 span the middle 80% of the camera width.
 */
using UnityEngine;

[ExecuteInEditMode]
public class clipPercent : MonoBehaviour {
    public float top;
    public float bottom;
    public float left;
    public float right;
	public UICamera cam;
	UIPanel pannel;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(pannel==null) pannel=gameObject.GetComponent<UIPanel>();
		Vector3 tl = new Vector3(left,top,0);
		Vector3 br = new Vector3(right,bottom,0);
		
		tl = cam.GetComponent<Camera>().ViewportToWorldPoint(tl);
		br = cam.GetComponent<Camera>().ViewportToWorldPoint(br);
		
		tl = gameObject.transform.InverseTransformPoint(tl);
		br = gameObject.transform.InverseTransformPoint(br);
		
		pannel.clipRange=new Vector4((tl.x+br.x)/2,(tl.y+br.y)/2,br.x-tl.x,br.y-tl.y);
		
	}
}
