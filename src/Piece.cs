/*
 * Each board piece is a Unity component that holds its colour, kind and cell, eases its sprite
 * toward that cell while it isn't being dragged, and turns presses and drags into moves. Move
 * legality is decided in allowedMove, which canMove, allMoves and tryMove all call, while canTake
 * feeds the mandatory-capture rule. Two static fields are shared by every piece: selected is the
 * one piece currently lifted, and mustFrom is the piece that must continue a capture chain, which
 * makes every other piece refuse moves and drags until the chain ends. Squares are read from
 * rules.dataBoard indexed [x][y].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Piece : MonoBehaviour
{
    [Serializable]
    public enum Color { White=1, Black }

    [Serializable]
    public enum Kind { Pion=1, Reine }
    public Kind kind_ = Kind.Pion;

    public Color color_ = Color.Black;

    public CheckersRules rules;

    public Metrics metrics;

    public int caseX, caseY;

    /// <summary>
    /// While true, allowedMove refuses to jump this piece, Update draws it at half alpha, and
    /// tryMove removes it through rules.capture2 once no further capture follows.
    /// </summary>
    public bool en_rafle;

    /// <summary>
    /// Setting kind or color through these properties redraws the sprite; writing kind_ or color_
    /// directly does not.
    /// </summary>
    public Kind kind
    {
        get
        {
            return kind_;
        }
        set
        {
            kind_ = value;

            resetBitmap();
        }
    }

    public Color color
    {
        get
        {
            return color_;
        }
        set
        {
            color_ = value;

            resetBitmap();
        }
    }

    public BoxCollider collider;

    public int id;

    /// <summary>
    /// Picks the sprite from id, colour and kind, then puts the shadow and collider back to their
    /// resting layout; does nothing until ui is assigned.
    /// </summary>
    public void resetBitmap()
    {
        if (ui == null)
        {
            return;
        }

        if (kind_ == Kind.Reine)
            id = id % 2;
        ui.spriteName = PieceSprite.spriteName(id, color_, kind_, ui.atlas);

        if(shadow != null)
        shadow.depth = -1;
        if (shadow != null)
            shadow.transform.localPosition = Vector3.zero;

        collider.size = new Vector3(1f, 1f, 1f);
        collider.center = new Vector3(0f, 0f, 0f);
    }

    public UISprite ui;

    public Vector3 normalScale;
    public static bool touch_enabled = true;
    int frameCount = 0;
    static System.Random random = new System.Random();
    bool dragued = false;

    public UISprite shadow;

    void Update()
    {
        if (ui != null && rules != null)
        {

            
            // Half alpha marks a piece flagged en_rafle or, when legal-move hints are on, a piece
            // of the side to move that has no legal move.
            ui.alpha = en_rafle ?0.5f:  rules.showLegalMoves && isDragable () && !canMove () ? 0.5f : 1f;
        }

        if (ui != null && shadow != null)
        {
            // The shadow shows only on fully opaque pieces, so dimmed ones appear flat.
            shadow.enabled = ui.alpha > 0.9f;

        }
        // Only pieces a human may move right now take touches.
        collider.enabled = isDragable();

        if (metrics == null)
            return;
        frameCount++;
        // On the first frame with metrics, picks a random sprite variant 0 to 3; Next() is
        // non-negative, so % 4 never gives a negative id.
        if (frameCount == 1)
        {
            id = random.Next() % 4;
            resetBitmap();
        }
        if (!indrag)
        {
            transform.localScale = new Vector3(160, 160, 1) * metrics.boardScale();
            normalScale = transform.localScale;
            // Cell centre: x at caseX whole squares, y half a square higher, e.g. caseY 2 sits at
            // zero + 2.5·dy.
            Vector3 target = metrics.zero() + metrics.dx() * Vector3.right * caseX + metrics.dy() * Vector3.up * (caseY + 0.5f);
            // The first nine counted frames snap straight to the cell, so pieces start in place
            // rather than sliding in.
            if (frameCount < 10)
            {
                transform.localPosition = target;
            }
            else
            {
                gameObject.name = kind + " " + color + " " + caseX + "-" + caseY;
                // Each frame covers a share f of the remaining distance; at 60 fps f is 0.25 and
                // is capped to 0.2, at 120 fps it is 0.125, so a long frame never overshoots.
                float f = Time.deltaTime * 15;
                if (f > 0.2f)
                    f = 0.2f;

                transform.localPosition = transform.localPosition * (1 - f) + target * f;
            }
            if (rules != null)
                transform.localEulerAngles = -rules.board.transform.parent.localEulerAngles;
        }
    }

    public void place()
    {
        Vector3 target = metrics.zero() + metrics.dx() * Vector3.right * caseX + metrics.dy() * Vector3.up * (caseY + 0.5f);
        transform.localPosition = target;
    }

    /// <summary>
    /// Pieces rest at whole multiples of dx, so adding 0.5 before the int cast rounds to the
    /// nearest column, e.g. 2.6 squares gives column 3.
    /// </summary>
    public int position_caseX()
    {
        return (int)((transform.localPosition - metrics.zero()).x / metrics.dx() + 0.5f);
    }

    /// <summary>
    /// No 0.5 is added because rows are already drawn half a square up; 3.5 squares truncates to
    /// row 3, and anything from 3.0 to just under 4.0 stays on row 3.
    /// </summary>
    public int position_caseY()
    {
        return (int)((transform.localPosition - metrics.zero()).y / metrics.dy());
    }


    /// <summary>
    /// Shifts the piece by the pointer delta in screen space, keeping its screen depth, and records
    /// that a real drag happened.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        if (!indrag)
            return;
        dragued = true;
        Vector3 v = rules.mainCamera.GetComponent<Camera>().WorldToScreenPoint(transform.position);

        v += (Vector3)delta;
        transform.position = rules.mainCamera.GetComponent<Camera>().ScreenToWorldPoint(v);
    }

    /// <summary>
    /// Another selected piece is dropped first. Pressing the selected piece again deselects it,
    /// pressing any other starts a drag, and on release a move is tried only if the pointer moved,
    /// so a tap leaves the piece selected.
    /// </summary>
    public void OnPress(bool pressed)
    {
        // The last test is UnityEngine.Object's bool conversion, which detects a destroyed piece,
        // because != here only compares references.
        if (selected != null && selected != this && selected)
        {
            selected.dragEnd();
        }

        if (pressed)
        {
            if (selected == this)
            {
                dragEnd();
            }
            else
            {
                dragBegin();
            }
        }
        else//release
        {
            if (dragued)
                dragTo();
        }
    }

    /// <summary>
    /// The lift visuals are applied before the checks below, so they appear even when it returns
    /// early; otherwise it highlights the square and makes this the selected, enlarged piece.
    /// </summary>
    public void dragBegin()
    {
        if (!touch_enabled)
            return;
        shadow.color = new Color32(255, 255, 255, 128);
        shadow.transform.localPosition = new Vector3(0.1f, -0.1f, 0f);
        ui.transform.localPosition = new Vector3(0f, 0.1f, 0f);
        ui.depth = 100;
        shadow.depth = 99;
        dragued = false;
        if (selected != null && selected == this) return;
        if (indrag)
            return;
        if (!isDragable())
            return;
        rules.Highlight(caseX, caseY);
        indrag = true;
        selected = this;
        transform.localScale = normalScale * 1.3f;
    }

    /// <summary>
    /// Restores resting visuals and scale, clears the highlight and the selection.
    /// </summary>
    public void dragEnd()
    {
        // Returns if this piece's GameObject has been destroyed.
        if (!gameObject)
            return;
        shadow.color = new Color32(255, 255, 255, 255);
        shadow.transform.localPosition = new Vector3(0f, 0f, 0f);
        ui.transform.localPosition = new Vector3(0f, 0f, 0f);
        ui.depth = 1;
        shadow.depth = 0;

        rules.highlightEnd();
        indrag = false;
        selected = null;
        transform.localScale = normalScale;

        // During a pending chain, calls dragBegin on the chaining piece so it is selected and
        // highlighted again, then clears its indrag so drag deltas don't move it.
        if (mustFrom != null)
        {
            mustFrom.dragBegin();
            mustFrom.indrag = false;
        }
    }

    /// <summary>
    /// Reads the cell under the dropped piece and tries it as a move if it differs; either way the
    /// drag ends and Update eases the piece to caseX/caseY, which stay unchanged if the move was
    /// refused.
    /// </summary>
    public void dragTo()
    {
        int x = position_caseX();
        int y = position_caseY();

        if (x != caseX || y != caseY)
        {

            UICamera.RemoveTouch(UICamera.currentTouchID);

            tryMove(x, y);
            dragEnd();
        }
        else
        {
            dragEnd();
        }
    }

    /// <summary>
    /// True when this piece, on its side's turn, has at least one capture from its square;
    /// allowedMove asks every piece to enforce must_take.
    /// </summary>
    public bool canTake()
    {
        if (!rules.turn(color_))
            return false;
        // White advances toward higher y, Black toward lower y.
        int dir = color == Color.White ? +1 : -1;

        // A long-range Reine scans each diagonal: empty squares are skipped, and the first
        // occupied one must be an opponent with an empty square just beyond it.
        if (CheckersRules.long_dames && kind == Kind.Reine)
        {
            int[] Xd = new int[] { +1, +1, -1, -1 };
            int[] Yd = new int[] { +1, -1, +1, -1 };

            for (int i = 0; i < 4; i++)
            {
                {
                    int x = caseX + Xd[i];
                    int y = caseY + Yd[i];

                    // The walk stops when the next square would leave the board, so a piece
                    // standing on the edge is never counted as takeable.
                    while (rules.inBoard(x + Xd[i], y + Yd[i]))
                    {
                        if (rules.dataBoard[x][y] != null)
                        {
                            if (rules.dataBoard[x][y].color_ == color_)
                                break;
                            if (rules.dataBoard[x + Xd[i]][y + Yd[i]] != null)
                                break;
                            return true;
                        }
                        x += Xd[i];
                        y += Yd[i];
                    }

                }

            }
            return false;
        }

        // The landing square two steps ahead must be on the board and empty with an opponent
        // between; an on-board landing square implies the middle one is on the board too.
        if (rules.inBoard(caseX + 2, caseY + dir * 2) && rules.dataBoard[caseX + 1][caseY + dir] != null && rules.dataBoard[caseX + 2][caseY + dir * 2] == null && rules.dataBoard[caseX + 1][caseY + dir].color != color)
        {
            return true;
        }
        if (rules.inBoard(caseX - 2, caseY + dir * 2) && rules.dataBoard[caseX - 1][caseY + dir] != null && rules.dataBoard[caseX - 2][caseY + dir * 2] == null && rules.dataBoard[caseX - 1][caseY + dir].color != color)
        {
            return true;
        }

        // Backward captures are open to every piece under take_rev, otherwise only to a Reine.
        if (CheckersRules.take_rev || kind_ == Kind.Reine)
        {
            if (rules.inBoard(caseX + 2, caseY - dir * 2) && rules.dataBoard[caseX + 1][caseY - dir] != null && rules.dataBoard[caseX + 2][caseY - dir * 2] == null && rules.dataBoard[caseX + 1][caseY - dir].color != color)
            {
                return true;
            }
            if (rules.inBoard(caseX - 2, caseY - dir * 2) && rules.dataBoard[caseX - 1][caseY - dir] != null && rules.dataBoard[caseX - 2][caseY - dir * 2] == null && rules.dataBoard[caseX - 1][caseY - dir].color != color)
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Reports whether any destination is legal; only Update calls it, to dim pieces that cannot
    /// move.
    /// </summary>
    bool canMove()
    {
        if (kind_ != Kind.Reine)
        {
            // Tries four one-square steps and four two-square jumps; off-board targets fail inside
            // allowedMove.
            return allowedMove(caseX + 1, caseY + 1) || allowedMove(caseX + 1, caseY - 1) ||
                allowedMove(caseX - 1, caseY + 1) || allowedMove(caseX - 1, caseY - 1) ||
                allowedMove(caseX + 2, caseY + 2) || allowedMove(caseX + 2, caseY - 2) ||
                allowedMove(caseX - 2, caseY + 2) || allowedMove(caseX - 2, caseY - 2);
        }

        // A Reine tries distances 1 to 9 in all four directions, which reaches every square of a
        // diagonal on boards up to 10 squares wide.
        for (int i = 1; i < 10; i++)
        {
            if (allowedMove(caseX + i, caseY + i))
                return true;
            if (allowedMove(caseX + i, caseY - i))
                return true;
            if (allowedMove(caseX - i, caseY + i))
                return true;
            if (allowedMove(caseX - i, caseY - i))
                return true;

        }
        return false;
    }

    /// <summary>
    /// Checks in order: board bounds, a chain owned by another piece, turn, an empty destination,
    /// then the geometry of the step or capture.
    /// </summary>
    bool allowedMove(int x, int y)
    {
        if (!rules.inBoard(x, y))
            return false;
        if (mustFrom != null && mustFrom != this)
            return false;

        bool anyCanTake = false;
        // With must_take, any available capture forbids plain moves; canTake returns false for the
        // side not to move, so only the mover's pieces count.
        if (CheckersRules.must_take)
        {
            foreach (Piece p in rules.li)
            {
                if (p.canTake())
                {
                    anyCanTake = true;
                }
            }
        }

        if (!rules.turn(color_))
            return false;
        if (rules.dataBoard[x][y] != null)
            return false;

        int dir = color == Color.White ? +1 : -1;

        if (CheckersRules.long_dames && kind == Kind.Reine)
        {
            int offsetX = x - caseX;
            int offsetY = y - caseY;
            // The target must lie on a diagonal, |dx| == |dy|: an offset of (3,-3) passes, (3,-2)
            // fails.
            if (offsetX * offsetX != offsetY * offsetY)
                return false;

            int sx = (offsetX < 0) ? -1 : +1;
            int sy = (offsetY < 0) ? -1 : +1;


            Piece pTake = null;

            // Walks the squares strictly between start and target; at most one piece may stand
            // there, and it must be an opponent not flagged en_rafle.
            for (int X = caseX + sx, Y = caseY + sy; X != x; X += sx, Y += sy)
            {
                if (rules.dataBoard[X][Y] != null)
                {
                    if (pTake == null)
                    {
                        pTake = rules.dataBoard[X][Y];
                        if (pTake.color_ == color_)
                            return false;
                        if (pTake.en_rafle)
                            return false;
                    }
                    else
                        return false;
                }

            }
            // Nothing crossed means a plain slide, refused during a chain or while a capture is
            // compulsory.
            if (pTake == null)
            {
                if (mustFrom != null)
                    return false;
                if (anyCanTake)
                    return false;
            }

            return true;
        }

        // One row forward is a step for any piece; one row back is a step only for a Reine.
        bool premier_pion_normal = y == caseY + dir;
        bool premier_pion_reine = kind == Kind.Reine && y == caseY - dir;

        if (!premier_pion_normal && !premier_pion_reine)
        {
            // For a backward jump dir is flipped so the checks below look behind, e.g. White at
            // y=5 aiming at y=3 gets dir -1.
            if (CheckersRules.take_rev || kind_ == Kind.Reine)
            {
                if (y == caseY - dir * 2)
                {
                    dir *= -1;
                }
            }
            if (y != caseY + dir * 2)
                return false;

            int dx;

            if (x == caseX - 2)
                dx = -1;
            else if (x == caseX + 2)
                dx = +1;
            else
                return false;
            // The jumped square must hold an opponent not flagged en_rafle; mustFrom is not
            // checked here, so the chaining piece can keep jumping.
            if (rules.dataBoard[caseX + dx][caseY + dir] == null)
                return false;
            if (rules.dataBoard[caseX + dx][caseY + dir].color == color)
                return false;
            if (rules.dataBoard[caseX + dx][caseY + dir].en_rafle)
                return false;
            return true;
        }
        // A step must move exactly one column sideways and is refused during a chain or when any
        // capture is compulsory.
        if (x != caseX - 1 && x != caseX + 1)
            return false;

        if (mustFrom != null)
            return false;

        if (anyCanTake)
            return false;

        return true;
    }

    /// <summary>
    /// Validates and applies a move: records it, updates the counters, captures, moves the piece,
    /// then either ends the turn or sets mustFrom so the same piece keeps capturing.
    /// </summary>
    public bool tryMove(int x, int y)
    {
        if (x < 0 || x >= CheckersRules.size || y < 0 || y >= CheckersRules.size)
            return false;
        
        if (!allowedMove(x, y))
            return false;

        // Built before caseX/caseY change, so it records the starting square.
        Move mov = new Move(rules, caseX, caseY, x, y);


        rules.add_history(mov);

        // Counts moves since the last pawn move and the last capture; each counter is reset just
        // below when its event happens.
        rules.lastPawnMove++;
        rules.lastPriseCount++;

        if (kind_ == Kind.Pion)
        {
            rules.lastPawnMove = 0;
        }

        if (mov.p != null)
        {
            rules.lastPriseCount = 0;
            rules.capture(mov.p);
        }


        caseX = x;
        caseY = y;
        rules.reset();

        // After a capture the piece continues if, from its new square, some move captures a piece
        // other than the one just taken.
        bool encore = false;
        if (mov.p)
        {
            List<Move> nextMoves = new List<Move>();
            allMoves(nextMoves);
            foreach (Move mov2 in nextMoves)
            {
                if (mov2.p != mov.p && mov2.p != null)
                    encore = true;
            }
        }
        // Chain over: every en_rafle piece is removed and mustFrom cleared before promotion is
        // checked, so a pawn landing on the far row while it must keep capturing is not promoted.
        if (!encore)
        {
            for (int x2 = 0; x2 < CheckersRules.size; x2++)
                for (int y2 = 0; y2 < CheckersRules.size; y2++)
                {
                    if (rules.dataBoard[x2][y2] != null && rules.dataBoard[x2][y2].en_rafle)
                    {
                        rules.capture2(rules.dataBoard[x2][y2]);
                    }
                }
            rules.reset();

            // La pion ne peut plus sauter un deuxième pion
            mustFrom = null;

            if (kind_ != Kind.Reine)
            {
                //Promotion:
                if ((y == 0 && color_ == Color.Black) || (y == CheckersRules.size - 1 && color_ == Color.White))
                {
                    // Black promotes on row 0 and White on row size-1, the far end of each side's
                    // forward direction.
                    mov.promote = true;
                    kind_ = Kind.Reine;
                    rules.sounds.dame.Play();
                    resetBitmap();
                }
            }
            // Runs only when the chain is over, so during a chain the same side keeps moving.
            rules.justPlayed();
        }
        else
        {
            mustFrom = this;
        }
        if (mov.p == null)
        {
            rules.sounds.move.Play();
        }
        else
        {
            rules.sounds.pris.Play();
        }

        return true;
    }

    /// <summary>
    /// True for pieces of the side to move that no AI controls, and during a chain only for the
    /// chaining piece.
    /// </summary>
    public bool isDragable()
    {
        if (mustFrom != null && mustFrom != this)
            return false;
        if (rules == null)
            return false;
        if (rules.WhiteToPlay == (color == Color.White))
        {
            if (color == Color.White && CheckersRules.AIPlayWhite)
                return false;
            if (color == Color.Black && CheckersRules.AIPlayBlack)
                return false;

            return true;
        }
        return false;
    }

    /// <summary>
    /// True while the piece is more than √3 local units (squared distance 3) from its cell, or when
    /// metrics is missing.
    /// </summary>
    public bool inAnim()
    {
        if (metrics == null)
            return true;
        Vector3 target = metrics.zero() + metrics.dx() * Vector3.right * caseX + metrics.dy() * Vector3.up * (caseY + 0.5f);
        Vector3 dif = target - transform.localPosition;

        return dif.sqrMagnitude > 3f;
    }

    public static Piece selected;

    /// <summary>
    /// Equality is reference identity, matching the operators below.
    /// </summary>
    public override bool Equals(object y)
    {
        return System.Object.ReferenceEquals(this, y);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public bool indrag = false;
    public static Piece mustFrom;

    /// <summary>
    /// Adds a Move for each cell allowedMove accepts, checking all size² cells; with must_take each
    /// check also runs canTake on every piece.
    /// </summary>
    public void allMoves(IList<Move> li)
    {
        for (int x = 0; x < CheckersRules.size; x++)
        {

            for (int y = 0; y < CheckersRules.size; y++)
            {
                if (allowedMove(x, y))
                    li.Add(new Move(rules, caseX, caseY, x, y));
            }
        }
    }

    /// <summary>
    /// These replace UnityEngine.Object's ==, so a destroyed piece no longer compares equal to
    /// null; the bool conversion is used for that test instead.
    /// </summary>
    public static bool operator ==(Piece x, Piece y)
    {
        return System.Object.ReferenceEquals(x, y);
    }

    public static bool operator !=(Piece x, Piece y)
    {
        return !System.Object.ReferenceEquals(x, y);
    }
}
