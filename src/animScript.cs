/*
 * On its first Update, optionally fits this object's scale so a point of ObjectSized stays inside
 * the camera's viewport margins on all four sides. That scale becomes the target, and the object
 * then grows from zero toward it, starting decAnim seconds later.
 */
using UnityEngine;

public class animScript : MonoBehaviour {
	float start=0;
	public float lenAnim;
	public float decAnim=0;
	Vector3 targetScale;
	public UISprite ObjectSized;
	public UICamera camera;
	public float relativeMargin;
	void Start () {
	}

	/// <summary>
	/// Bisection over the scale that keeps the lower bound at the end; the ten levels used by init
	/// give nine trials over 0–2, a final interval of 2/512, about 0.004.
	/// </summary>
	void find(float f1,float f2,Vector3 v,int steps)
	{
		steps--;
		if(steps==0)
		{
			transform.localScale=f1*Vector3.one;
			return;
		}
		float f = (f1+f2)/2;
		transform.localScale=f*Vector3.one;
		
		
		Vector3 w=ObjectSized.transform.TransformPoint(v);
		Vector2 vp=camera.GetComponent<Camera>().WorldToViewportPoint(w);

		if(vp.x<(camera.GetComponent<Camera>().rect.xMin+relativeMargin) || vp.x>(camera.GetComponent<Camera>().rect.xMax-relativeMargin) ||
		   vp.y<(camera.GetComponent<Camera>().rect.yMin+relativeMargin) || vp.y>(camera.GetComponent<Camera>().rect.yMax-relativeMargin))
		{
			find(f1,f,v,steps);
		}
		else
		{
			find(f,f2,v,steps);
		}
	}
	
	
	int frameCount=0;

	// Update is called once per frame
	void Update () {
		frameCount++;
		if(frameCount==1) init();
		// Until start is reached, elapsed is zero or negative and the scale stays at the zero set
		// by init.
		float elapsed=Time.time-start;
		if(elapsed>0)
		{
			float progress = elapsed/lenAnim;
			// Eases from 0 towards 1: at elapsed equal to lenAnim the factor is e^-0.1, about
			// 0.905, and it never quite reaches full size.
			progress = Mathf.Exp(-0.1f/progress);
			transform.localScale = targetScale*progress;
		}
	}

	public void init()
	{
		// UIStretch is turned off so it no longer drives the scale set here.
		UIStretch st=GetComponent<UIStretch>();
		if(st!=null) st.enabled=false;

		if(ObjectSized!=null)
		{
			find(0,2,Vector3.one/2,10);
		}


		start=Time.time+decAnim;

		targetScale=transform.localScale;
		transform.localScale=Vector3.zero;

	}
}
