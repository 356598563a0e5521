/*
 * Keeps its camera off when enabled until the next fixed-update step, then turns it on and lets
 * its UICamera take events only on the camera's culling-mask layers. It also runs in the editor,
 * where Update fills cam from the same object.
 */
using System.Collections;
using UnityEngine;
[ExecuteInEditMode]
public class fuckthecam : MonoBehaviour
{
    public Camera cam;
void Update () {
	 if ( cam == null)
		cam = GetComponent<Camera>();
}
    void OnEnable ()
    {
        cam.enabled = false;
        StartCoroutine( Active() );
    }
    IEnumerator Active()
    {
         yield return new WaitForFixedUpdate();

        cam.enabled = true;
        GetComponent<UICamera>().eventReceiverMask = cam.cullingMask;
    }
    void OnDisable ()
    {
        cam.enabled = false;
         
    }
}
