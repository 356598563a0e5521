/*
 * Arrow-driven picker over a list of Selectors entries. The index is restored from PlayerPrefs
 * under prefKey plus "_index" on enable, and every change runs check, which clamps it, updates the
 * arrows and sprite, sends the entry's value upwards from onChangeTarget and saves the index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Selectors
{
	public string picture;
	public Object valeur;
	public string valeurString;
}

public class selectorScript : MonoBehaviour {

	//target to send message
	public GameObject onChangeTarget;
	public string functionName;
	//for the arrows
	public GameObject left;
	public GameObject right;
	public List<Selectors> pictures;
	public int index=0;
	public string prefKey;
	public UISprite sprite;
	// Use this for initialization
	void Start () {
	}
	void OnEnable()
	{
		index = PlayerPrefs.GetInt(prefKey+"_index");
		check();
	}
	
	public bool check()
	{
		if(index<0)index=0;
		if(index>=pictures.Count)index=pictures.Count-1;
		// An entry with no picture sends the selection back to the first entry.
		if(pictures[index].picture==null) index=0;

		// An arrow is hidden with alpha 0 at either end of the list or when the neighbouring entry
		// has no picture.
		left.GetComponentInChildren<UISprite>().alpha = (index==0) ? 0 : (pictures[index-1].picture==null) ? 0 : 1;
		right.GetComponentInChildren<UISprite>().alpha = (index==pictures.Count-1) ? 0 : (pictures[index+1].picture==null) ? 0 : 1;
		
		sprite.spriteName = pictures[index].picture;
		// valeur is sent when set, otherwise valeurString.
		object o = pictures[index].valeur==null ? (object)pictures[index].valeurString : (object)pictures[index].valeur;
		onChangeTarget.SendMessageUpwards(functionName,o);
		PlayerPrefs.SetInt(prefKey+"_index",index);
		PlayerPrefs.Save();
		return false;
	}
	
	public void OnLeft()
	{
		if(index!=0) --index;
		check();
	}

	public void OnRight()
	{
		if(index<pictures.Count-1) ++index;
		check();
	}
}
