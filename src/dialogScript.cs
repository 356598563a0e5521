/*
 * A modal number picker. While enabled it zeroes the event masks of every other UICamera so only
 * mycam gets input, and it shows valeurInt in valeurLbl. incr and decr change that value, and ok
 * passes it to selector.insert. Deactivating the object runs OnDisable, which restores the saved
 * masks.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogScript : MonoBehaviour {
	private List<int> savedMasks;
	public UICamera mycam;
    public UILabel titre;
    public UILabel valeurLbl;
    public textSelector selector;
    public int valeurInt;

    void OnEnable(){
        savedMasks = new List<int> ();
        Camera[] cameras = Camera.allCameras;
        foreach ( Camera c in cameras ) {
            UICamera listener = c.gameObject.GetComponent<UICamera> ();
            if (listener == null) {
                continue;
            }
            if (listener == mycam)
                continue;
            savedMasks.Add(listener.eventReceiverMask);
            listener.eventReceiverMask = 0;
        }
        if ( valeurLbl != null ) {
            valeurLbl.text = "" + valeurInt;
        }
    }
    void OnDisable(){
        int i = 0;
        Camera[] cameras = Camera.allCameras;
        foreach ( Camera c in cameras ) {
            UICamera listener = c.gameObject.GetComponent<UICamera> ();
            if (listener == null) {
                continue;
            }
            if (listener == mycam)
                continue;
            // Masks are restored by position, so this relies on Camera.allCameras listing the same
            // UICamera cameras in the same order as at OnEnable.
            listener.eventReceiverMask = savedMasks [i++];
        }
    }
    public void incr(){
        Debug.Log("incr");
        valeurInt++;
        valeurLbl.text = ""+valeurInt;
    }
    public void decr(){
        Debug.Log("decr");
        valeurInt--;
        valeurLbl.text = ""+valeurInt;
    }
    public void ok(){
        // Deactivating first runs OnDisable, which restores the other cameras' input before the
        // selector gets the value.
        this.gameObject.SetActive(false);
        selector.insert(valeurInt);
    }
    public void no(){
        this.gameObject.SetActive(false);
    }
    void Start(){
    }
    void Update(){
    }

	public dialogScript ()
	{
	}
}
