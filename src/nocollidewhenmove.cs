using UnityEngine;

public class nocollidewhenmove : MonoBehaviour {
	UIDraggablePanel bc;
	public GameObject g;
	Vector3 exp;
	void Start () {
		bc = GetComponent<UIDraggablePanel>();
	}
	
	// Update is called once per frame
	void Update () {
		// Dragging is disabled on any frame the watched object moved, and re-enabled once it stays
		// still.
		if(exp!=g.transform.position)
		{
			bc.enabled=false;
			exp=g.transform.position;
		}
		else
		{
			bc.enabled=true;
		}
	}
}
