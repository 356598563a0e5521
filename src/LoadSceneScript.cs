using UnityEngine;

/// <summary>
/// Scene changes go through the "Loading" scene, which then loads the requested scene
/// asynchronously.
/// </summary>
public class LoadSceneScript : MonoBehaviour
{

    static string loadLevel__ = "home";

    public static void LoadLevel(string i)
    {
        loadLevel__ = i;
        Common.DisableCameras();
        Application.LoadLevel("Loading");
    }

    bool loaded = false;

    // Update is called once per frame
    void Update()
    {
        // The async load is started only once per Loading scene instance.
        if (loaded)
        {
            return;
        }
        Application.LoadLevelAsync(loadLevel__);
        loaded = true;
    }
}
