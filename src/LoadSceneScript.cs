/*
 * Two-step scene change: LoadLevel stores the target and opens the Loading scene, where this
 * component's first Update starts the asynchronous load of that target, only once.
 */
using UnityEngine;

public class LoadSceneScript : MonoBehaviour
{

    static string levelToLoad = "home";

    public static void LoadLevel(string level)
    {
        levelToLoad = level;
        Common.DisableCameras();
        Application.LoadLevel("Loading");
    }

    bool loaded = false;

    // Update is called once per frame
    void Update()
    {
        if (loaded)
        {
            return;
        }
        Application.LoadLevelAsync(levelToLoad);
        loaded = true;
    }
}
