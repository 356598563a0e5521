/*
 * Builds the list of saved games one entry per frame and handles deleting or loading the selected
 * entry. Start takes the slot count from SavedGame.globalUid(), and Update instantiates one copy
 * of loadGameModele per frame, showing only games whose pvp equals twoPlayers and stacking them
 * downward. OnErase and the two dialog handlers move input between thisCam and delCam by swapping
 * event receiver masks, and OnLoadGame hands the selected game to the in-game scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingScript : MonoBehaviour
{

    public static bool twoPlayers;

    bool fst = true;

    public bool toActiveTouch;
    public GameObject barre;

    ReplayScript exloadgame;

    // Use this for initialization
    void Start()
    {
        delCamMasq = delCam.eventReceiverMask;
        delCam.eventReceiverMask = 0;
        // Update increments before building, so the first entry gets index 0.
        buildIndex = -1;
        exV = Vector3.zero;
        len = SavedGame.globalUid();
        listReplay = new List<ReplayScript>(len);
        delgame.SetActive(false);


    }

    // Update is called once per frame
    void Update()
    {

        // Clamping begins well after building: with len 3, entries 0 to 2 are built and this check
        // first passes once buildIndex reaches 7.
        if (buildIndex > len * 2)
        {
            if (scrollBar.scrollValue < 0.001)
            {
                scrollBar.scrollValue = 0;
                dragPannel.RestrictWithinBounds(true);
            }
            else if (scrollBar.scrollValue > 0.999)
            {
                scrollBar.scrollValue = 1;
                dragPannel.RestrictWithinBounds(true);
            }
        }

        if (Input.GetKey(KeyCode.Escape))
        {
            LoadSceneScript.LoadLevel("home");
        }

        buildIndex++;


        if (buildIndex < len)
        {
            GameObject c = Instantiate(loadGameModele) as GameObject;
            c.transform.parent = loadGameParent.transform;
            c.transform.localScale = Vector3.one;
            c.transform.localPosition = exV + c.transform.localPosition.x * Vector3.left;
            ReplayScript s = c.GetComponent<ReplayScript>();
            s.setCameras(cameraLoadGame);
            s.index = buildIndex;
            s.loadingScript = this;
            s.computeMoves(new SavedGame(buildIndex));
            listReplay.Add(s);
            // Games of the other mode are still built and listed but stay inactive and take no
            // vertical space.
            s.gameObject.SetActive(s.game.pvp == twoPlayers);
            if (s.game.pvp == twoPlayers)
            {
                exV -= new Vector3(0, s.background.transform.localScale.y, 0);

                
                    s.first = fst;
                    if (exloadgame != null)
                    {
                        exloadgame.last = false;
                    }
                    exloadgame = s;
                    s.last = true;
                    fst = false;
                
            }
        }

        // Set when the dialog closes, so thisCam regains its saved mask on the following Update
        // rather than inside the handler.
        if (toActiveTouch)
        {
            thisCam.eventReceiverMask = thisCamMasq;
            toActiveTouch = false;
        }
    }

    public void OnCancelDelete()
    {
        delgame.SetActive(false);
        toActiveTouch = true;
        delCam.eventReceiverMask = 0;
        barre.SetActive(false);
    }

    public void OnDelete()
    {
        if (ReplayScript.exActif != null)
        {

            Debug.Log("OnDelete");

            ReplayScript.exActif.transform.parent = null;

            ReplayScript.exActif.gameObject.SetActive(false);



            SavedGame.delete(ReplayScript.exActif);
            listReplay.RemoveAt(ReplayScript.exActif.index);
            // The later saved games moved down one slot, also those not built yet.
            len--;
            // With entries 0 to 4 built out of 10 and entry 2 deleted, buildIndex drops to 3, so
            // the next Update builds slot 4, which now holds the former slot 5.
            buildIndex--;
            // Relayout from the top: entries are renumbered in list order with a matching game
            // uid, and hidden ones take the current offset without advancing it.
            exV = Vector3.zero;
            int j = 0;
            foreach (ReplayScript s in listReplay)
            {
                s.gameObject.transform.localPosition = new Vector3(s.gameObject.transform.localPosition.x, exV.y, s.gameObject.transform.localPosition.z);
                s.gameObject.SetActive(s.game.pvp == twoPlayers);
                s.index = j;
                s.game.uid = j;
                j++;
                if (s.game.pvp == twoPlayers)
                {
                    exV -= new Vector3(0, s.background.transform.localScale.y, 0);
                }
            }

            Destroy(ReplayScript.exActif.gameObject);
            ReplayScript.exActif = null;
        }
        barre.SetActive(false);
        delgame.SetActive(false);
        toActiveTouch = true;
        delCam.eventReceiverMask = 0;
    }

    public void OnLoadGame()
    {
        if (ReplayScript.exActif != null)
        {
            CheckersRules.savedGame = ReplayScript.exActif.game;
            LoadSceneScript.LoadLevel("ingame");
        }
    }


    public void gotoHome()
    {
        LoadSceneScript.LoadLevel("home");
    }

    int len;
    int buildIndex;

    Vector3 exV;
    public GameObject loadGameModele;
    public GameObject loadGameParent;
    public UICamera cameraLoadGame;

    List<ReplayScript> listReplay;

    public UIScrollBar scrollBar;
    public UIDraggablePanel dragPannel;

    public GameObject delgame;


    public UICamera thisCam;
    public UICamera delCam;
    public int delCamMasq;
    public int thisCamMasq;
    /// <summary>
    /// delCam gets its mask saved in Start, and thisCam's mask is saved and then zeroed, so only
    /// the dialog takes input.
    /// </summary>
    public void OnErase()
    {
        delgame.SetActive(true);
        delCam.eventReceiverMask = delCamMasq;
        thisCamMasq = thisCam.eventReceiverMask;
        thisCam.eventReceiverMask = 0;
    }
}
