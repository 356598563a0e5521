using UnityEngine;
using System.Collections.Generic;                 // Needed for generic collections like List<T>
using System.Runtime.Serialization.Formatters.Binary;
public class BoardScript : MonoBehaviour {

    public UICamera piecesCamera;
    int frameCount;
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        frameCount++;

        // The texture rect is set on the second frame rather than in Start, and frameCount keeps
        // counting so this runs only once.
        if (frameCount==2) {
            UITexture texture= this.gameObject.GetComponent<UITexture>();
            // One texture repeat covers ten squares, so a size of 8 gives a rect of 0.8 by 0.8.
            texture.uvRect = new Rect(0f, 0f, CheckersRules.size / 10f, CheckersRules.size / 10f);
        }
    }

  void OnClick(){
        Vector2 lastTouchPosition = UICamera.lastTouchPosition;
        if (Piece.selected != null) {
            Piece p = Piece.selected;
            Ray ray = this.piecesCamera.GetComponent<Camera>().ScreenPointToRay(lastTouchPosition);
            // Solves origin.z + t * direction.z = 0, giving the point where the tap ray meets the
            // z = 0 plane.
            float t = -ray.origin.z / ray.direction.z;
            Vector3 dest = ray.GetPoint(t);
            Vector3 source = p.transform.position;

            // The piece sits at the tap point during dragTo and is then put back at its starting
            // position.
            p.transform.position = dest;
            p.dragTo();
            p.transform.position = source;
        }
	}
}
