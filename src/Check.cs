/*
 * Wobbles the object about Z: after 1 s plus dec it swings up to 60° twice a second, shrinking
 * linearly over one second, then rests Add_ + 1 s and repeats.
 */
using UnityEngine;

public class Check : MonoBehaviour {

	float start;
	public float dec = 0;
	public float Add_=10;
	// Use this for initialization
	void Start () {
		start = Time.time + dec;

	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - start > 1f) {
			float diff = Time.time - start - 1f;
			float angle = Mathf.Sin(diff * Mathf.PI * 4f) * 60f;
			float amplitude = 1f - diff;
			if (diff>1f) { start = Time.time + Add_; amplitude = 0; angle = 0; }
			transform.localEulerAngles = Vector3.back * angle * amplitude;
		}
	}
}
