/*
 * Scales a UILabel so a far corner of its text stays within the camera's side margins or, when a
 * collider is assigned, still lands on that collider. resize chooses the corner or corners
 * opposite the pivot, runs find for each and keeps the smaller scale, applying it to x and y only.
 * Update runs resize on the first ten frames and whenever the label text changes, looking up the
 * camera and label lazily.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextScale : MonoBehaviour
{
	private UILabel label;
	public Camera camera;
	public BoxCollider collider;
	public float relativeMargin;

	string extext;
	int frameCount=0;
	public bool debug;
	public float fstRedim = 1;
	// Use this for initialization
	void Start () {
		frameCount=0;
		resize();
	}
	
	// Update is called once per frame
	void Update () {
		if(camera==null) camera = NGUITools.FindCameraForLayer(gameObject.layer);
		if(label==null) label=gameObject.GetComponent<UILabel>();
		if(label==null) return;
		if(frameCount++<10 || label.text!=extext)
		{
			resize();
		}
	}
	
	public void resize()
	{
		if(label==null) label=gameObject.GetComponent<UILabel>();
		if(label==null) return;
		extext=label.text;
		if(camera==null) return;
		// The collider is enabled for the raycasts made in find, and its earlier state is put back
		// at the end.
		bool savCol= collider==null ? true : collider.enabled;
		if(collider!=null) collider.enabled=true;

		
		// Test points are in the label's local space from its pivot; e.g. BottomLeft tests (dim.x,
		// dim.y), the top-right corner, while centred pivots test two opposite points and keep the
		// smaller scale.
		Vector2 dim=label.relativeSize;
		float realScale=96;
		switch(label.pivot)
		{
		// fstRedim scales the search's upper bound, which is 96 when it is 1.
		case UIWidget.Pivot.Bottom	: realScale=Mathf.Min(find(0,96*fstRedim,new Vector3(dim.x/2,dim.y,1),7),find(0,96*fstRedim,new Vector3(-dim.x/2,dim.y,1),7));break;
		case UIWidget.Pivot.BottomLeft	: realScale=find(0,96*fstRedim,new Vector3(dim.x,dim.y  ,1),7);break;
		case UIWidget.Pivot.BottomRight	: realScale=find(0,96*fstRedim,new Vector3(-dim.x,dim.y  ,1),7);break;
		case UIWidget.Pivot.Center	: realScale=Mathf.Min(find(0,96*fstRedim,new Vector3( dim.x/2, dim.y/2,1),7),find(0,96*fstRedim,new Vector3(-dim.x/2,-dim.y/2 ,1),7));break;
		case UIWidget.Pivot.Left		: realScale=Mathf.Min(find(0,96*fstRedim,new Vector3(dim.x,dim.y/2  ,1),7),find(0,96*fstRedim,new Vector3(dim.x,-dim.y/2  ,1),7));break;
		case UIWidget.Pivot.Right		: realScale=Mathf.Min(find(0,96*fstRedim,new Vector3(-dim.x,dim.y/2 ,1),7),find(0,96*fstRedim,new Vector3(-dim.x  ,-dim.y/2 ,1),7));break;
		case UIWidget.Pivot.Top		: realScale=Mathf.Min(find(0,96*fstRedim,new Vector3(dim.x/2,-dim.y ,1),7),find(0,96*fstRedim,new Vector3(-dim.x/2,-dim.y,1),7));break;
		case UIWidget.Pivot.TopLeft	: realScale=find(0,96*fstRedim,new Vector3(dim.x,-dim.y ,1),7);break;
		case UIWidget.Pivot.TopRight	: realScale=find(0,96*fstRedim,new Vector3(-dim.x,-dim.y ,1),7);break;
		}
		if(collider!=null)
		{
			// With a collider, relativeMargin acts as a scale factor instead of a viewport margin;
			// e.g. 80 times 0.9 gives 72.
			realScale *= relativeMargin;
		}
		transform.localScale = realScale * Vector3.up + realScale * Vector3.right + Vector3.forward;
		// A scale outside 10–120 is logged as an error but still applied.
		if(realScale<10 || realScale > 120)
			Debug.LogError("Resize fail : "+transform.parent.name+"/"+gameObject.name+" scale = "+realScale);
		if(collider!=null) collider.enabled=savCol;
	}
	
	
	/// <summary>
	/// Seven levels give six trials, the first at 48 for a 0–96 range, leaving an interval 96/64 =
	/// 1.5 wide whose midpoint is rounded up. Each trial overwrites localScale; resize sets the
	/// final scale afterwards.
	/// </summary>
	float find(float f1,float f2,Vector3 v,int steps)
	{
		steps--;
		if(steps==0)
		{
			f2=(f1+f2)/2;
			f2 = Mathf.Ceil(f2);
			return f2;
		}
		float f = (f1+f2)/2;
		transform.localScale=f*Vector3.one;
		
		
		Vector3 w=transform.TransformPoint(v);
		Vector2 vp=camera.WorldToViewportPoint(w);

		bool inside=true;
		if(collider!=null)
		{
			// The point counts as inside only if a ray from the camera through it hits the
			// assigned collider.
			Ray ray=camera.ViewportPointToRay(vp);
			RaycastHit rayhit;
			if(!collider.Raycast(ray,out rayhit,100000000)) inside=false;
		}
		else
		{
			if(vp.x<(camera.rect.xMin+relativeMargin)) inside=false;
			if(vp.x>(camera.rect.xMax-relativeMargin)) inside=false;
		}
		if(!inside)
		{
			return find(f1,f,v,steps);
		}
		else
		{
			return find(f,f2,v,steps);
		}
	}
}
