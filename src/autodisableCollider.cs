using UnityEngine;

public class autodisableCollider : MonoBehaviour {
	BoxCollider b;
	void Start () {
		b = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		// Turns the collider off every frame, so anything re-enabling it lasts at most one frame.
		b.enabled=false;
	}
}
