/*
 * Left/right picker over the pictures list, whose position persists in PlayerPrefs under prefKey
 * plus _index. Every change goes through check, which clamps the index, shows the translated label
 * and sends the chosen value upwards from onChangeTarget to functionName. check also hides the
 * arrow at either end and saves the index. addValue opens dialogEdit with the current number, and
 * insert appends a new numeric entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class textSelector : MonoBehaviour {

	public GameObject onChangeTarget;
	
	public string functionName;

	public GameObject left;

	public GameObject right;
	
	public List<Selectors> pictures;

	public int index;

	public string prefKey;
	public UILabel label;
	public UISprite sprite;
	public dialogScript dialogEdit;
	public UILabel description;

	void Start () {
		
	}

	void OnEnable()
	{
		index = PlayerPrefs.GetInt(prefKey+"_index");
		check();
	}

	void check()
	{
		if(index < 0)
		{
			index = 0;
		}
		
		if(index >= pictures.Count)
		{
			index = pictures.Count-1;
		}
		
		label.text = TextManager.translate[pictures[index].picture];
		// When valeur is null, the string value is sent instead.
		if(pictures[index].valeur == null)
		{
			onChangeTarget.SendMessageUpwards(functionName, pictures[index].valeurString);
		}
		else
		{
			onChangeTarget.SendMessageUpwards(functionName, pictures[index].valeur);
		}
		
		left.GetComponentInChildren<UISprite>().alpha = index != 0 ? 1.0f : 0.0f;
		right.GetComponentInChildren<UISprite>().alpha = index != pictures.Count-1 ? 1.0f : 0.0f;
		PlayerPrefs.SetInt(prefKey+"_index", index);
		PlayerPrefs.Save();
	}
	public void insert(int valeurInt)
	{
        Selectors entry = new Selectors();
		entry.picture = "" + valeurInt;
		entry.valeurString = "" + valeurInt;
		pictures.Add (entry);
		// The new entry becomes the selection, so check sends and saves it at once.
		index = pictures.Count-1;
		check();
	}
	public void OnLeft()
	{
		if(index != 0)
		{
			index --;
		}
		check();
	}
	public void OnRight()
	{
		if(index < pictures.Count-1)
		{
			index ++;
		}
		check();
	}

	public void addValue()
	{
		int valeurInt;
		if(int.TryParse(label.text,out valeurInt))
		{
		dialogEdit.titre.text = description.text;
		dialogEdit.valeurInt = valeurInt;
		dialogEdit.selector = this;
		dialogEdit.gameObject.SetActive(true);
		}

	}
}
