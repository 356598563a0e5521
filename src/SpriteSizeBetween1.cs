/*
 * Scales this object in x and y to the largest size at which a sprite's four corners stay inside
 * the camera's side margins and below the bottom edge of the top label. getViewPort maps a
 * widget's pivot point to camera viewport coordinates; resize records the label edges, then find
 * bisects the scale and tests each trial with inBounds. Update reruns resize on each frame up to
 * the tenth, because repos is set again while frameCount is below 10, and whenever repos is
 * ticked.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteSizeBetween1 : MonoBehaviour {
	
	public bool debug;
	public UICamera cameraRender;
	public UILabel top;
	public UILabel bottom;
	public UISprite sprite;
	public bool repos;
	int frameCount=0;
	public float relativeMargin;
	
	public Vector2 viewPorttop;
	public Vector2 viewPortbottom;
	
	/// <summary>
	/// Returns the offset of pivot p from the widget's centre, half the size per axis; e.g. TopLeft
	/// with size (200,100) gives (−100,50,0).
	/// </summary>
	public Vector3 getPoint(Vector3 relativeSize,UIWidget.Pivot p)
	{
		Vector3 ret=Vector3.zero;
		switch(p)
		{
		case UIWidget.Pivot.Center	:	ret=Vector3.zero;break;
			
		case UIWidget.Pivot.Left		:	ret=new Vector3(-relativeSize.x/2,0,0);break;
		case UIWidget.Pivot.Right		:	ret=new Vector3(relativeSize.x/2,0,0);break;
			
		case UIWidget.Pivot.Top		:	ret=new Vector3(0,relativeSize.y/2,0);break;
		case UIWidget.Pivot.TopLeft	:	ret=new Vector3(-relativeSize.x/2,relativeSize.y/2,0);break;
		case UIWidget.Pivot.TopRight	:	ret=new Vector3(relativeSize.x/2,relativeSize.y/2,0);break;
			
		case UIWidget.Pivot.Bottom		:	ret=new Vector3(0,-relativeSize.y/2,0);break;
		case UIWidget.Pivot.BottomLeft	:	ret=new Vector3(-relativeSize.x/2,-relativeSize.y/2,0);break;
		case UIWidget.Pivot.BottomRight	:	ret=new Vector3(relativeSize.x/2,-relativeSize.y/2,0);break;
		}
		return ret;
	}
	
	public Vector3 getPoint(UISprite s,UIWidget.Pivot p)
	{
		return getPoint(s.relativeSize,p);
	}
	
	public Vector3 getPoint(UILabel s,UIWidget.Pivot p)
	{
		return getPoint(s.relativeSize,p);
	}
	
	/// <summary>
	/// Subtracting the offset of the widget's own pivot measures the point from the transform's
	/// local origin before taking it to world and then viewport space; the depth is dropped when
	/// the result becomes a Vector2.
	/// </summary>
	public Vector2 getViewPort(UICamera cameraRender,UISprite s,UIWidget.Pivot p)
	{
		Vector3 pt=getPoint(s,p);
		Vector3 dec=getPoint(s,s.pivot);
		Vector3 apt=pt-dec;
		Vector3 worldCoord = s.transform.TransformPoint(apt);
		return cameraRender.GetComponent<Camera>().WorldToViewportPoint(worldCoord);
	}
	public Vector2 getViewPort(UICamera cameraRender,UILabel s,UIWidget.Pivot p)
	{
		Vector3 pt=getPoint(s,p);
		Vector3 dec=getPoint(s,s.pivot);
		Vector3 apt=pt-dec;
		Vector3 worldCoord = s.transform.TransformPoint(apt);
		return cameraRender.GetComponent<Camera>().WorldToViewportPoint(worldCoord);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		frameCount++;
		if(repos)
		{
			repos=false;
			resize();
		}
		if(frameCount<10) repos=true;
	}
	
	public void resize()
	{
		if(cameraRender==null) return;
		// Stores the bottom edge of the top label and the top edge of the bottom label.
		viewPorttop=getViewPort(cameraRender,top,UIWidget.Pivot.Bottom);
		viewPortbottom=getViewPort(cameraRender,bottom,UIWidget.Pivot.Top);
		// Twenty steps search scales between 0 and 2000 for the largest that keeps the
		// sprite inside the bounds.
		find(0,2000,20);
		if(debug)Debug.Log("---------");
	}
	
	/// <summary>
	/// Bisection: each level applies the midpoint scale and keeps the lower half if any corner
	/// fails, the upper half if all fit. From 20 steps, 19 trials run, starting at 1000, and narrow
	/// 0–2000 to a width of 2000/2^19, about 0.004.
	/// </summary>
	private void find(float f1,float f2,int steps)
	{
		steps--;
		if(steps==0)
		{
			// The last step keeps the lower bound, the largest that fitted, with z left at 1.
			transform.localScale=f1*Vector3.up+f1*Vector3.right+Vector3.forward;
			return;
		}
		float f = (f1+f2)/2;
		// The trial is applied to the transform because inBounds reads the corners' positions
		// through transforms.
		transform.localScale=f*Vector3.one;
		
		if(!inBounds())
		{
			find(f1,f,steps);
		}
		else
		{
			find(f,f2,steps);
		}
	}
	
	/// <summary>
	/// A scale fits only if all four sprite corners pass both the side test and the top test.
	/// </summary>
	private bool inBounds()
	{
		Vector2 p1=getViewPort(cameraRender,sprite,UIWidget.Pivot.TopLeft);
		Vector2 p2=getViewPort(cameraRender,sprite,UIWidget.Pivot.TopRight);
		Vector2 p3=getViewPort(cameraRender,sprite,UIWidget.Pivot.BottomLeft);
		Vector2 p4=getViewPort(cameraRender,sprite,UIWidget.Pivot.BottomRight);
		
		return inBounds(p1) && inBounds(p2) && inBounds(p3) && inBounds(p4);
	}
	
	private bool inBounds(Vector2 pt)
	{
		return checkCam(pt) && checkTopBottom(pt);
	}
	
	/// <summary>
	/// Viewport x runs 0 to 1 across the screen; with a rect of 0–1 and relativeMargin 0.05 a
	/// corner must lie between 0.05 and 0.95.
	/// </summary>
	private bool checkCam(Vector2 viewPort)
	{
		Debug.Log("viewPort.x = "+viewPort.x+ " min= "+(cameraRender.GetComponent<Camera>().rect.xMin+relativeMargin));
		if(viewPort.x<(cameraRender.GetComponent<Camera>().rect.xMin+relativeMargin))
		{
			if(debug) Debug.Log("trop gauche");
			return false;
		}
		if(viewPort.x>cameraRender.GetComponent<Camera>().rect.xMax-relativeMargin)
		{
			if(debug)Debug.Log("trop droite");
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Only an upper limit applies: a corner above the top label's bottom edge fails.
	/// </summary>
	private bool checkTopBottom(Vector2 viewPort)
	{
		if(viewPort.y>viewPorttop.y)
		{
			if(debug) Debug.Log("trop haut "+viewPort.y+" --- "+viewPorttop.y);
			return false;
		}
		return true;
	}
}
