/*
 * Each frame, in the editor too, copies otherCollider's centre into this object's BoxCollider
 * through world space. Its size is mapped as a point, minus the mapped origin, so scale between
 * the two transforms carries over.
 */
using UnityEngine;

[ExecuteInEditMode]
public class collidLike : MonoBehaviour {
	
	BoxCollider thisCollider;
	public BoxCollider otherCollider;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(thisCollider==null) thisCollider=gameObject.GetComponent<BoxCollider>();
		
		thisCollider.center = transform.InverseTransformPoint (otherCollider.gameObject.transform.TransformPoint(otherCollider.center));
		thisCollider.size = transform.InverseTransformPoint (otherCollider.gameObject.transform.TransformPoint(otherCollider.size)) - 
							transform.InverseTransformPoint (otherCollider.gameObject.transform.position);
	}
}
