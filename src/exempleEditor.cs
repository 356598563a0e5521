/*
 * Each frame, in the editor too, sets the UISprite's sprite name from the chosen spritekind value;
 * a value outside the four cases leaves the name unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class exempleEditor : MonoBehaviour {

	public spritekind k;

	void Start () {
	
	}
	
	void Update () {
	
		UISprite t = GetComponent<UISprite>();
		switch(k)
		{
		case spritekind.Toto	: t.spriteName="btn_piece_3D";break;
		case spritekind.Foo	: t.spriteName="btn_first_black";break;
		case spritekind.Bar	: t.spriteName="btn_app";break;
		case spritekind.Blah	: t.spriteName="btn_first_white";break;
		}
	}
}
