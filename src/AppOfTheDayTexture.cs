/*
 * Shows a given texture on the attached RawImage, enabling it first.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class AppOfTheDayTexture : MonoBehaviour {
    public void SetTexture(Texture t)
    {
        GetComponent<RawImage>().enabled = true;
        GetComponent<RawImage>().texture = t;
    }
}
