/*
 * Slides the object upward by scale's Y scale over duration seconds, starting dt seconds after it
 * is enabled, then snaps back to its starting position and deactivates.
 */
using UnityEngine;

public class topHide : MonoBehaviour {

	public float dt;
	public float start;
	public float duration;
	public Transform scale;
	public Vector3 fstPos;
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable()
	{
		start = Time.time+dt;
	}
	
	// Update is called once per frame
	void Update () {
		if(start < Time.time && Time.time < start+duration)
		{
			// A zero fstPos is treated as unset and captured from the current position.
			if(fstPos == Vector3.zero)
			{
				fstPos = transform.localPosition;
			}
			float ratio = (Time.time-start)/duration;
			
			transform.localPosition = fstPos+scale.localScale.y*ratio*Vector3.up;
		}
		if(Time.time > start+duration)
		{
			transform.localPosition = fstPos;
			gameObject.SetActive(false);
		}
	
	}
}
