/*
 * Groups three AudioSource references in one serializable object so a component can expose and
 * assign them together.
 */
using UnityEngine;

[System.Serializable]
public class Sounds {
	
	public AudioSource move;
	public AudioSource pris;
	public AudioSource dame;
}
