/*
 * At Start, uses the UILabel's text as a key, replaces it with its TextManager translation, and
 * turns literal \n sequences into real line breaks.
 */
using UnityEngine;

public class TranslationCCText : MonoBehaviour {

	public bool translateMe = true;
	void Start () 
	{
		if(this.GetComponent<UILabel>() != null && translateMe)
		{
			if(this.GetComponent<UILabel>() != null)
			{
				string key = this.GetComponent<UILabel>().text;
				this.GetComponent<UILabel>().text = TextManager.translate[key].Replace("\\n","\n");

			}

		}
	}

}
