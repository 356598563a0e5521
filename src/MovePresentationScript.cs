/*
 * Only holds two labels, a counter label and two sprites.
 */
using UnityEngine;

public class MovePresentationScript : MonoBehaviour {

	public UILabel lbl1;
	public UILabel lbl2;
	public UILabel counter;

	public UISprite s1;
	public UISprite s2;
}
