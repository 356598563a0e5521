/*
 * Holds inspector-assigned labels and objects and has no behaviour of its own.
 */
using UnityEngine;

public class GoodJobScript : MonoBehaviour {

    public UILabel title;
    public UILabel points;
    public GameObject sound1, sound2;

    public GameObject button;

    public GameObject difficulty;

}
