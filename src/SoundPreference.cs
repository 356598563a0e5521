/*
 * Sets global and NGUI volume from "OnSound": unset (0) or 1 plays at full volume, any other value
 * mutes.
 */
using UnityEngine;

public class SoundPreference : MonoBehaviour {
	// Use this for initialization
	void Start () {
		string soundKey = "OnSound";
		int t = PlayerPrefs.GetInt(soundKey);
		AudioListener.volume = (t==0) ? 1 : (t==1) ? 1 : 0;		
		NGUITools.soundVolume = AudioListener.volume;
	}
}
