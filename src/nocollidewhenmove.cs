/*
 * Disables the UIDraggablePanel on any frame in which g's world position differs from the previous
 * frame, and enables it otherwise.
 */
using UnityEngine;

public class nocollidewhenmove : MonoBehaviour {
	UIDraggablePanel panel;
	public GameObject g;
	Vector3 exp;
	void Start () {
		panel = GetComponent<UIDraggablePanel>();
	}
	
	// Update is called once per frame
	void Update () {
		if(exp!=g.transform.position)
		{
			panel.enabled=false;
			exp=g.transform.position;
		}
		else
		{
			panel.enabled=true;
		}
	}
}
