/*
 * Fills one entry of a saved-game list: a toggleable selection highlight, date and difficulty
 * labels, and a small board preview. computeMoves stores the game and resets the cursor; after a
 * startup delay, Update spawns preview pieces one square per frame until every square has been
 * visited.
 */
using UnityEngine;
using System;

public class ReplayScript : MonoBehaviour
{
    public UILabel date;
    public UILabel difficulty;
    public LoadingScript loadingScript;

    void Start()
    {

    }

    public GameObject background;

    public void unselect()
    {
        background.GetComponent<UISlicedSprite>().color = new Color(1f, 1f, 1f, 1f);
    }
    public void select_()
    {
        background.GetComponent<UISlicedSprite>().color = new Color(1f, 0.73333335f, 0f, 1f);

    }

    public int index;

    /// <summary>
    /// The single selected entry, shared by all entries; selecting another one unselects it.
    /// </summary>
    public static ReplayScript exActif;

    public void selectMe()
    {
        // Clicking the selected entry again deselects it and hides loadingScript.barre.
        if (exActif == this)
        {
            unselect();
            exActif = null;
            loadingScript.barre.SetActive(false);
            return;
        }

        if (exActif != null)
        {
            exActif.unselect();
        }


        select_();
        exActif = this;
        if (loadingScript != null && loadingScript.barre != null)
            loadingScript.barre.SetActive(true);
    }
    /// <summary>
    /// Points every anchor, stretch and TextScale under this entry at the given UI camera.
    /// </summary>
    public void setCameras(UICamera cam)
    {
        UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>();
        foreach (UIAnchor anchor in anchors)
        {
            anchor.uiCamera = cam.GetComponent<Camera>();
        }
        UIStretch[] stretches = GetComponentsInChildren<UIStretch>();
        foreach (UIStretch stretch in stretches)
        {
            stretch.uiCamera = cam.GetComponent<Camera>();
        }

        TextScale[] textScales = GetComponentsInChildren<TextScale>();
        foreach (TextScale ts in textScales)
        {
            ts.camera = cam.GetComponent<Camera>();
        }
    }

    public UITexture ChessBoard;

    private int x, y;

    public bool first;
    public bool last;

    public GameObject piecePrefab; // to set

    SavedGame toCompute;

    public SavedGame game;

    public GameObject board_go1;
    public GameObject board_go2;

    int frameCount = 0;
    void Update()
    {

        // At frame 5 the anchors of the entry and board_go1 are switched off, fixing their layout;
        // spawning waits until frame 15.
        if (frameCount == 5)
        {
            gameObject.GetComponent<UIAnchor>().enabled = false;
            board_go1.gameObject.GetComponent<UIAnchor>().enabled = false;
        }
        frameCount++;
        if (frameCount < 15)
            return;


        if (background == null)
            return;
        if (toCompute != null)
        {
            game = toCompute;

            // A colour of 0 marks an empty square; only other squares spawn a sprite.
            if (game.piecesColors != null && game.piecesColors[x][y] != 0)
            {
                // spawn !

                GameObject go = (GameObject)Instantiate(piecePrefab);
                UISprite sprite = go.GetComponent<UISprite>();

                Piece.Color color = game.piecesColors[x][y];
                Piece.Kind kind = game.piecesKinds[x][y];

                sprite.spriteName = PieceSprite.spriteName(0, color, kind, sprite.atlas);

                sprite.transform.parent = board_go2.transform;

                // One square is the board's x scale divided by game.size.
                float squareSize = ChessBoard.transform.localScale.x / game.size;

                sprite.MakePixelPerfect();

                sprite.transform.localScale = new Vector3(squareSize, squareSize, 1);

                int x2, y2;
                // Player-versus-player games swap x and y; games played as Black are turned 180°,
                // so on size 8 cell (0,1) becomes (7,6).
                if (game.pvp)
                {
                    x2 = y;
                    y2 = x;
                }
                else if (!game.playedWhite)
                {
                    x2 = game.size - 1 - x;
                    y2 = game.size - 1 - y;
                }
                else
                {
                    x2 = x;
                    y2 = y;
                }

                // Centres the sprite in its square, in front of the board at z -2.
                sprite.transform.localPosition = ChessBoard.transform.localPosition + new Vector3(squareSize / 2 + x2 * squareSize, squareSize * (y2 + 0.5f), -2f);

            }

            // Advances x first, then y, so after size² spawning frames toCompute is cleared and
            // spawning stops.
            x++;
            if (x == game.size)
            {
                y++;
                x = 0;
            }
            if (y == game.size)
            {
                toCompute = null;
            }
        }
    }

    public void computeMoves(SavedGame game)
    {
        if (game.pawnColor == Piece.Color.White)
        {
            // A White pawnColor mirrors the piece layer horizontally with a -1 x scale and anchors
            // it to the right.
            board_go2.GetComponent<UIAnchor>().side = UIAnchor.Side.Right;
            board_go2.transform.localScale = new Vector3(-1, 1, 1);

        }

        // Shows size/10 of the texture per axis, e.g. 0.8 for an 8-square board.
        ChessBoard.uvRect = new Rect(0f, 0f, game.size / 10f, game.size / 10f);

        // date
        // difficulté
        difficulty.gameObject.SetActive(!game.pvp);
        difficulty.text = eloManager.aiName(game.aiLvl);

        toCompute = game;
        this.game = game;
        x = 0;
        y = 0;

        try
        {
            // game.date is decoded with DateTime.FromBinary; a value it can't decode shows the
            // fallback text.
            date.text = DateTime.FromBinary(game.date).ToShortDateString() + "\n" + DateTime.FromBinary(game.date).ToShortTimeString();
        }
        catch (Exception)
        {
            date.text = "date invalide...";
        }


    }
}
