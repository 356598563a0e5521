/*
 * Each frame, in the editor too, sizes the BoxCollider to the label's relative size and places its
 * centre so the box covers the text for the label's pivot.
 */
using UnityEngine;

[ExecuteInEditMode]
public class textCollide : MonoBehaviour {
	
	BoxCollider b;
	UILabel lbl;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(b==null) b=GetComponent<BoxCollider>();
		if(lbl==null) lbl=GetComponent<UILabel>();
		
		b.size=lbl.relativeSize;		
		b.center=b.size/2;
		
		// Starting from half the size, e.g. (100,20) for 200×40, the steps zero the centred axes
		// and negate axes where the text lies left of or below the pivot: Center gives (0,0),
		// TopRight (−100,−20), BottomLeft stays (100,20).
		if(lbl.pivot==UIWidget.Pivot.Center  || lbl.pivot==UIWidget.Pivot.Top 	|| lbl.pivot==UIWidget.Pivot.Bottom )
		{
			b.center=new Vector2(0,b.center.y);
		}
	
		if(lbl.pivot==UIWidget.Pivot.Center  || lbl.pivot==UIWidget.Pivot.Left 	|| lbl.pivot==UIWidget.Pivot.Right  )
		{
			b.center=new Vector2(b.center.x,0);
		}
		
		if(lbl.pivot!=UIWidget.Pivot.Left && lbl.pivot!=UIWidget.Pivot.TopLeft && lbl.pivot!=UIWidget.Pivot.BottomLeft)
		{
			b.center=new Vector2(-b.center.x,b.center.y);
		}
			
		if(lbl.pivot!=UIWidget.Pivot.Bottom && lbl.pivot!=UIWidget.Pivot.BottomLeft && lbl.pivot!=UIWidget.Pivot.BottomRight)
		{
			b.center=new Vector2(b.center.x,-b.center.y);
		}
	}
}
