/*
 * Shows one player's name, turn highlight, clock and captured pieces. The clock keeps remaining
 * seconds plus timerStart, the Time.time when this player's turn began, with 0 meaning stopped;
 * ToPlay starts it, justPlayed charges the elapsed time, and pauseTimer/continueTimer credit back
 * paused time. Update refreshes the label and calls rules.timeOver when time runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerScript : MonoBehaviour
{
    public UILabel label;
    public CheckersRules rules;

    public bool showTimer = true;

    public List<PieceCapturee> pieces_capturees = new List<PieceCapturee>();

    public UILabel name;

    public bool ai;

    public void showHideTimer()
    {
    }

    public bool white;

    public GameObject bound;

    public void Start()
    {
        nameMe();
        remaining = initialTime;
        label.text = "––:––";
    }

    /// <summary>
    /// Seconds each player starts with; -1 turns the clock display off.
    /// </summary>
    public static int initialTime = 300;

    /// <summary>
    /// Bonus seconds added after each move; -1 means none.
    /// </summary>
    public static int timeAddon = 5;

    public float remaining;
    public float timerStart;
    public float timerStartPause;

    public void updateChrono()
    {
        if (initialTime != -1)
        {
            float secondsLeft = (remaining - Time.time + timerStart);

            int shownSeconds = (int)Mathf.Round(secondsLeft);
            label.text = txtFormat.timerMinutes(shownSeconds);

        }
    }

    public GameObject stack;
    private int lastShownSeconds = 0;
    void nameMe()
    {
        name.text = ai ? eloManager.aiName(CheckersRules.difficulty) : TextManager.translate["Player"];
    }
    int frameCount = 0;
    void Update()
    {
        frameCount++;
        if (frameCount == 15)
        {
            nameMe();
        }
        showHideTimer();
        // Checked every fifth frame, only while the clock runs and isn't paused; the label is
        // rewritten only when the rounded seconds change.
        if (frameCount % 5 == 0 && timerStart != 0f && initialTime != -1 && timerStartPause == 0f)
        {
            float secondsLeft = (remaining - Time.time + timerStart);
            if (secondsLeft < 0)
            {
                secondsLeft = 0;
                // Called on every check while the time stays negative, until the clock is stopped.
                rules.timeOver();
            }

            int shownSeconds = (int)Mathf.Round(secondsLeft);

            if (lastShownSeconds != shownSeconds)
            {
                label.text = txtFormat.timerMinutes(shownSeconds);

                lastShownSeconds = shownSeconds;
            }

        }
    }

    public UISprite sprite;
    public UISprite bg;

    public void bgLightOn()
    {
        if (white)
        {
            sprite.spriteName = "King_W01";
        }
        else
        {
            sprite.spriteName = "King_B01";
        }
        bg.color = Color.white;
    }

    public void bgLightOff()
    {
        if (white)
        {
            sprite.spriteName = "Pawn_W01";
        }
        else
        {
            sprite.spriteName = "Pawn_B01";
        }
        bg.color = Color.gray;
    }

    public void EndGame()
    {
        bgLightOff();
    }



    // white or black
    public void ToPlay()
    {
        bgLightOn();
        timerStart = Time.time;
    }
    public void cancel()
    {
        timerStart = 0f;
    }
    // the other ...
    public void OtherToPlay()
    {
        bgLightOff();
        if (initialTime != -1)
        {
            label.text = txtFormat.timerMinutes(remaining);
        }


    }


    public void justPlayed()
    {
        if (timeAddon != -1)
        {
            // Charges the elapsed time and adds the bonus: 300 left, turn started at 10 and played
            // at 25 gives 300 + 5 - 15 = 290.
            remaining = remaining + timeAddon - Time.time + timerStart;
            timerStart = 0f;
        }
        else
        {
            remaining = remaining - Time.time + timerStart;
            timerStart = 0f;
        }
    }

    public void ended()
    {
        timerStart = 0f;
    }

    public void pauseTimer()
    {
        if (timerStart != 0f && timerStartPause == 0f)
        {
            timerStartPause = Time.time;
        }
    }

    public void continueTimer()
    {
        if (timerStart != 0f && timerStartPause != 0f)
        {
            // Adds the paused span so the later charge in justPlayed ignores it; paused at 40 and
            // resumed at 50 adds 10.
            remaining = remaining + Time.time - timerStartPause;
            timerStartPause = 0f;
        }
    }


    public int nPieceCapturees;
    public void place(PieceCapturee p)
    {
        p.rules = rules;
        // Lays captures out in rows of five: column n%5-5 runs -5 to -1 and each row sits 25 units
        // lower; the eighth piece (n=7) lands at (-105, -45) with dx 35.
        int x = nPieceCapturees % 5 - 5;
        float y = -nPieceCapturees / 5 - 0.8f;
        float dx = 35f;
        if (CheckersRules.size == 6)
        {
            y -= 0.5f;
        }

        if (CheckersRules.size == 6)
        {
            dx = 40f;
        }
        p.target = new Vector3(x * dx, y * 25, 0);
        // Later captures draw over earlier ones.
        p.gameObject.GetComponent<UISprite>().depth = nPieceCapturees;
        nPieceCapturees++;

        pieces_capturees.Add(p);
    }
}
