/*
 * Drives the home menu: button handlers open panels, and option handlers write choices into static
 * fields of CheckersRules, PlayerScript and StatPart before onPlay loads the ingame scene through
 * LoadSceneScript. Panels close through their own hide call, which is given the handler that opens
 * the next panel. The private twoPlayers flag, set by SetOnePlayer or SetTwoPlayers, picks the
 * settings panel GotoInGame2 opens and decides whether onPlay clears both AI flags. Update resets
 * panels on the first frame and routes Escape to onBackButton, which closes the first open panel
 * in a fixed priority order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HomeManager: MonoBehaviour
{
    /// <summary>
    /// Raised by ZALRIVIAListOpen and cleared by ZALRIVIAListClose; while it is true, Update
    /// ignores Escape.
    /// </summary>
    public bool zalriviaIsOpen = false;
    public GameObject whatToDo;
    public UILabel titleWhatToDo;

    public SettingsScript settingsOnePlayer;
    public SettingsScript settingsTwoPlayers;
    public SettingsHome settingsHome;
    public SettingsHome settingsSoundAbout;
    public dialogPlayServices playServices;

    bool twoPlayers = false;

    public SettingsScript rulesGameObject;
    public dialogContinue continuer;

    public GameObject aboutGameObject;
    public GameObject back;

    private void ZALRIVIAListOpen()
    {
        Debug.Log("ZALRIVIA IS OPEN !");
        PluginScript.Instance.hidePub(0);


        zalriviaIsOpen = true;
    }

    private void ZALRIVIAListClose()
    {
        Debug.Log("ZALRIVIA IS CLOSED !");
        zalriviaIsOpen = false;
    }
    public void Start()
    {
        if (!AndroidPlugin.Core.IsAmazon())
        {
            // Once DontSignInAuto is stored as 1, later launches skip this block; the flag is
            // written whether or not signIn succeeded or was even needed.
            if (PlayerPrefs.GetInt("DontSignInAuto") != 1)
            {
                if (!AndroidPlugin.GameServices.isSignedIn())
                {
                    AndroidPlugin.GameServices.signIn();
                }
                PlayerPrefs.SetInt("DontSignInAuto", 1);
            }
        }
    }

    public void OnClickGameCenter()
    {
        playServices.gameObject.SetActive(true);
    }

    public void OnClickNewsletter()
    {
        Application.OpenURL("http://m.gamemaker.example/redir.aspx?quid=nl&os=android&source=Checkers2");
    }


    public void onPrivacPolicies()
    {
        Application.OpenURL("http://www.gamemaker.example/privacypolicy/");
    }

    public void OnClickSettings()
    {
        // Panels are placed at x -10000 before being activated, as in the other openers here.
        settingsSoundAbout.transform.localPosition = new Vector3(-10000, 0, 0);
        settingsSoundAbout.gameObject.SetActive(true);
    }

    public void SetOnePlayer()
    {
        twoPlayers = false;
        // With SavedGame.nai() at 0 the choice panel is skipped and the one-player settings open
        // directly, leaving LoadingScript.twoPlayers unchanged.
        if (SavedGame.nai() == 0)
        { // no game to show
            GotoInGame2();
        }
        else
        {
            whatToDo.transform.localPosition = new Vector3(-10000, 0, 0);
            whatToDo.gameObject.SetActive(true);
            titleWhatToDo.text = "One Player";
            // Read by the loading scene to list only saved games whose pvp flag matches.
            LoadingScript.twoPlayers = false;
            settingsHome.loadGame.SetActive(SavedGame.nai() != 0);
        }
    }

    public void SetTwoPlayers()
    {
        twoPlayers = true;
        if (SavedGame.npvp() == 0)
        { // no game to show
            GotoInGame2();
        }
        else
        {
            whatToDo.transform.localPosition = new Vector3(-10000, 0, 0);
            whatToDo.gameObject.SetActive(true);
            titleWhatToDo.text = "Two Players";
            LoadingScript.twoPlayers = true;
            settingsHome.loadGame.SetActive(SavedGame.npvp() != 0);
        }
    }

    /// <summary>
    /// Given as the callback when Back closes the one-player settings: the choice panel reopens
    /// only when SavedGame.nai() is non-zero, otherwise the bare home screen remains.
    /// </summary>
    public void backToOnePlayer()
    {
        if (SavedGame.nai() != 0)
        {
            whatToDo.transform.localPosition = new Vector3(-10000, 0, 0);
            whatToDo.gameObject.SetActive(true);
            titleWhatToDo.text = "One Player";
            LoadingScript.twoPlayers = false;
            settingsHome.loadGame.SetActive(SavedGame.nai() != 0);
        }
    }

    public void backToTwoPlayers()
    {
        if (SavedGame.npvp() != 0)
        {
            whatToDo.transform.localPosition = new Vector3(-10000, 0, 0);
            whatToDo.gameObject.SetActive(true);
            titleWhatToDo.text = "Two Players";
            LoadingScript.twoPlayers = true;
            settingsHome.loadGame.SetActive(SavedGame.npvp() != 0);
        }
    }

    public void GotoInGame()
    {
        // The home settings panel closes first, and its hide call is given GotoInGame2 to open the
        // game settings next.
        settingsHome.hide(GotoInGame2);
    }

    /// <summary>
    /// Defers an action by one frame through the waitone coroutine.
    /// </summary>
    private void runInOne(Action a)
    {
        StartCoroutine(waitone(a));

    }

    private IEnumerator waitone(Action a)
    {
        // Yielding a plain value such as 1 resumes on the next frame; the number is not a frame
        // count.
        yield return 1;
        a();
    }

    public void GotoInGame2()
    {
        // Either branch activates its panel one frame later, not during this call.
        if (twoPlayers)
        {
            runInOne(delegate { 
                settingsTwoPlayers.transform.localPosition = new Vector3(-10000, 0, 0);
                settingsTwoPlayers.gameObject.SetActive(true); });
        }
        else
        {
            runInOne(delegate {
                settingsOnePlayer.transform.localPosition = new Vector3(-10000, 0, 0);
            settingsOnePlayer.gameObject.SetActive(true);
            });
        }
    }

    public void onChangeDifficulty(object o)
    {
        // The cast and int.Parse throw on a non-string or non-numeric value, as in the other
        // string option handlers.
        string s = (string)o;
        int d = int.Parse(s);
        StatPart.difficulty = d;
        CheckersRules.difficulty = d;
    }



    public void onChangePawnPosition(object o)
    {
        string s = (string)o;
        // Any other string leaves pawnColor as it was.
        if (s == "Whites")
            CheckersRules.pawnColor = Piece.Color.White;
        if (s == "Blacks")
            CheckersRules.pawnColor = Piece.Color.Black;
    }

    public void OnChangePlayAs(object o)
    {
        string s = (string)o;
        switch (int.Parse(s))
        {
            case 0: // black
                CheckersRules.playRandom = false;
                CheckersRules.AIPlayBlack = true;
                CheckersRules.AIPlayWhite = false;
                break;
            case 1: // white
                CheckersRules.playRandom = false;
                CheckersRules.AIPlayBlack = false;
                CheckersRules.AIPlayWhite = true;
                break;
            // Random only raises playRandom and leaves AIPlayBlack and AIPlayWhite from an earlier
            // choice; values outside 0 to 2 change nothing.
            case 2: // random
                CheckersRules.playRandom = true;
                break;
            default:
                break;
        }
    }

    public void onChangeGameTimer(object o)
    {

        string s = (string)o;
        // Off is stored as -1; other values are minutes, so 5 becomes 300.
        if (s.Equals("Off"))
        {
            PlayerScript.initialTime = -1;
            return;
        }
        int m = int.Parse(s);
        PlayerScript.initialTime = m * 60;
    }

    public void onChangeBoardSize(object o)
    {
        string s = (string)o;
        CheckersRules.size = int.Parse(s);
    }

    public void OnBackwardCaptures(GameObject g)
    {
        CheckersRules.take_rev = g.GetComponent<UICheckbox>().isChecked;
    }

    public void OnLongDames(GameObject g)
    {
        CheckersRules.long_dames = g.GetComponent<UICheckbox>().isChecked;
    }

    public void OnMustCapture(GameObject g)
    {
        CheckersRules.must_take = g.GetComponent<UICheckbox>().isChecked;
    }

    public void OnChangeTimerMoves(object o)
    {
        string s = (string)o;
        // Off is stored as -1; other values are kept as parsed, without the scaling the game timer
        // applies.
        if (s.Equals("Off"))
        {
            PlayerScript.timeAddon = -1;
            return;
        }
        PlayerScript.timeAddon = int.Parse(s);
    }

    public void onPlay()
    {
        // launch game !
        if (twoPlayers)
        {
            // Two-player games clear both AI flags; one-player games keep the flags set by
            // OnChangePlayAs.
            CheckersRules.AIPlayBlack = false;
            CheckersRules.AIPlayWhite = false;
        }
        LoadSceneScript.LoadLevel("ingame");
    }


    public void onRules()
    {
        // Tests the component's enabled flag rather than activeSelf; each enabled settings panel
        // is hidden with onRules2 as its callback to open the rules.
        if (settingsOnePlayer.enabled)
        {
            settingsOnePlayer.hide(onRules2);
        }
        if (settingsTwoPlayers.enabled)
        {
            settingsTwoPlayers.hide(onRules2);
        }
    }

    public void onRules2()
    {
        rulesGameObject.transform.localPosition = new Vector3(-10000, 0, 0);
        rulesGameObject.gameObject.SetActive(true);
    }

    public void onBackButton()
    {
        // A panel counts as busy while it is active with its tween enabled; Back presses during
        // that time are dropped, not queued.
        if (
                (settingsOnePlayer.tween.enabled && settingsOnePlayer.gameObject.activeSelf)
                || (settingsTwoPlayers.tween.enabled && settingsTwoPlayers.gameObject.activeSelf)
                || (rulesGameObject.tween.enabled && rulesGameObject.gameObject.activeSelf)
                || (settingsHome.tween.enabled && settingsHome.gameObject.activeSelf)
           )
            return; // wait for animation to finish !
        // Only the first open panel in this order is closed per press; the settings panels return
        // to the choice panel through backToOnePlayer or backToTwoPlayers, and the rules return to
        // the settings through GotoInGame2.
        if (continuer.enabled && continuer.gameObject.activeSelf)
        {
            continuer.hide_continue_last_game();
        } else if (aboutGameObject.gameObject.activeSelf)
        {
            aboutGameObject.GetComponent<SettingsHome>().hide(delegate { });
        }
        else if (settingsOnePlayer.gameObject.activeSelf)
        {
            settingsOnePlayer.hide(backToOnePlayer);
        }
        else if (settingsTwoPlayers.gameObject.activeSelf)
        {
            settingsTwoPlayers.hide(backToTwoPlayers);
        }
        else if (settingsHome.gameObject.activeSelf)
        {
            settingsHome.hide(delegate { });
        }
        else if (rulesGameObject.gameObject.activeSelf)
        {
            rulesGameObject.hide(GotoInGame2);
        }
        else if (settingsSoundAbout.gameObject.activeSelf)
        {
            settingsSoundAbout.hide(delegate { });
        }
        else if (back.gameObject.activeSelf)
        {
            back.gameObject.SetActive(false);
        }
        else if (playServices.gameObject.activeSelf)
        {
            playServices.hide();
        }
        else
        {
            // With nothing else open, Back shows the back object at x -10000; a second press hides
            // it through the branch above.
            back.transform.localPosition = new Vector3(-10000, 0, 0);
            back.gameObject.SetActive(true);
        }
    }

    public void onAbout()
    {
        aboutGameObject.transform.localPosition = new Vector3(-10000, 0, 0);
        aboutGameObject.SetActive(true);

    }

    public void onClickStats()
    {
        LoadSceneScript.LoadLevel("stats");
    }

    public void appofday()
    {
        Debug.Log("APPOFDAY Clicked");
        FindObjectOfType<AppOfTheDay>().OnClick();
    }

    public void facebook()
    {
        Common.achievement("com.renrivan.game.Checkers2.Facebook");
        PluginScript.Instance.showFacebook("YOUR_FACEBOOK_PAGE_ID");
    }

    public void share()
    {
        // Placeholders are filled from TextManager: %1s gets the translated game name and %2s the
        // link, and %1$s is replaced too, as in the subject and title.
        string gameName = TextManager.translate["Checkers"];
        string message = TextManager.translate["I love playing %1s ! I highly recommend you download it : %2s"];
        message = message.Replace("%1s", gameName);
        message = message.Replace("%2s", "http://goo.gl/NNb2m7");
        Common.achievement("com.renrivan.game.Checkers2.Share");
        message = message.Replace("%1$s", gameName);
        Debug.Log(message);
        PluginScript.Instance.share(message, TextManager.translate["share_subject"].Replace("%1$s", gameName), TextManager.translate["share_title"].Replace("%1$s", gameName), "http://goo.gl/NNb2m7");
    }

    private void OnShowSaved()
    {
        LoadSceneScript.LoadLevel("sceneLoadGame");
    }

    int frameCount = 0;

    // Update is called once per frame
    void Update()
    {
        frameCount++;
        // Tracking, the promo and panel deactivation on the first frame are skipped when
        // Conf.isOBRETIX is set; frame 2 runs either way.
        if (frameCount == 1 && !Conf.isOBRETIX)
        {
            Common.track("/Home");
            PluginScript.Instance.showPromo();
            settingsHome.gameObject.SetActive(false);
            settingsTwoPlayers.gameObject.SetActive(false);
            aboutGameObject.gameObject.SetActive(false);
            settingsOnePlayer.gameObject.SetActive(false);
            settingsSoundAbout.gameObject.SetActive(false);
            rulesGameObject.gameObject.SetActive(false);
            back.SetActive(false);
        }
        else if (frameCount == 2)
        {
            // The UI camera then takes events on exactly the layers the child Camera renders.
            GetComponentInChildren<UICamera>().eventReceiverMask = GetComponentInChildren<Camera>().cullingMask;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (zalriviaIsOpen)
            {
                return;
            }
            onBackButton();
        }
    }

    public void OnSound(GameObject g)
    {
        // Sound is all or nothing: checked gives volume 1, unchecked gives 0, and
        // NGUITools.soundVolume follows.
        AudioListener.volume = g.GetComponent<UICheckbox>().isChecked ? 1 : 0;
        NGUITools.soundVolume = AudioListener.volume;
    }
}
