/*
 * Slides a captured piece toward its target and shrinks it toward half its starting scale,
 * covering a share of the remaining gap each frame.
 */
using UnityEngine;

public class PieceCapturee : MonoBehaviour
{

    public CheckersRules rules;

    public Vector3 target;
    public Vector3 targetScale;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float f = Time.deltaTime * 2f;
        transform.localPosition = transform.localPosition * (1 - f) + target * f;
        if(targetScale == Vector3.zero)
            targetScale = transform.localScale * 0.5f;
        transform.localScale = transform.localScale * (1 - f) + targetScale * f;
    }
}
