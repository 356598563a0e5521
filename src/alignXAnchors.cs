/*
 * Each frame, in the editor too, spreads the active UIAnchors that are direct children evenly in
 * x.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class alignXAnchors : MonoBehaviour {
	public bool toUpdate;

	void Update () {
		toUpdate=false;
		List<UIAnchor> l = new List<UIAnchor>(gameObject.GetComponentsInChildren<UIAnchor>(false));
		l=l.FindAll(x=>x.transform.parent==transform);
		for(int i=0;i<l.Count;i++)
		{
			// With n anchors, anchor i gets (i+1)/(n+1) − 0.5; three anchors get −0.25, 0 and
			// 0.25.
			float f = (i+1)/((float)l.Count+1) -0.5f;
			l[i].relativeOffset=new Vector2(f,l[i].relativeOffset.y);
		}
	}
}
