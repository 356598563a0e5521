/*
 * Describes one move between squares, snapshots rule counters, and for jumps finds the piece lying
 * on the crossed path.
 */
using UnityEngine;

public class Move
{
    public int fromX;
    public int fromY;
    public int toX;
    public int toY;
    public Piece p;
    public bool promote;

    public bool is_dame;

    public int lastPawnMove;
    public int lastPriseCount;
    public Piece mustFrom;


    public Move(CheckersRules rules, int fromX, int fromY, int toX, int toY)
    {
        this.fromX = fromX;
        this.fromY = fromY;
        this.toX = toX;
        this.toY = toY;
        this.mustFrom = Piece.mustFrom;
        this.lastPawnMove = rules.lastPawnMove;
        lastPriseCount = rules.lastPriseCount;
        // Reads the moving piece, so the Move must be built while fromX,fromY is still occupied on
        // dataBoard.
        is_dame = rules.dataBoard[fromX][fromY].kind == Piece.Kind.Reine;

        //check for prise
        if (Mathf.Abs(toY - fromY) >= 2)
        {
            int dx = toX < fromX ? -1 : 1;
            int dy = toY < fromY ? -1 : 1;
            int p_x = fromX + dx;
            int p_y = fromY + dy;
            while (p_x != toX)
            {
                if (rules.dataBoard[p_x][p_y] != null)
                    p = rules.dataBoard[p_x][p_y];
                p_x += dx;
                p_y += dy;
            }
        }
    }

    public Move() { }

}
