using UnityEngine;

public class sameposition : MonoBehaviour {
	public GameObject g;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position=g.transform.position;
		// Keeps the world x and y of the target but pins local depth to 0.
		transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y,0);
	}
}
