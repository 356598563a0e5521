/*
 * When the static isOBRETIX flag is set, Awake stores neverask4rate as 1 and destroys objects
 * marked disableOnOBRETIX.
 */
using UnityEngine;

public class Conf : MonoBehaviour {

    public bool disableOnOBRETIX;
    public static bool isOBRETIX = false;


    // Use this for initialization
    void Awake () {
		if(isOBRETIX){
			PlayerPrefs.SetInt("neverask4rate", 1);
			PlayerPrefs.Save();
		}
		if(disableOnOBRETIX && isOBRETIX){
			Destroy(gameObject);
		}
	}	
}
