/*
 * Tracks whether the ZALRIVIA list is open: opening it calls hidePub(0) and closing it calls
 * showPub(0) to restore that slot.
 */
using UnityEngine;

public class inGameZalriviaAndAds: MonoBehaviour
{
    public bool zalriviaIsOpen = false;
    private void ZALRIVIAListOpen()
    {
        PluginScript.Instance.hidePub(0);
        zalriviaIsOpen = true;
    }

    private void ZALRIVIAListClose()
    {
        PluginScript.Instance.showPub(0);
        zalriviaIsOpen = false;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
