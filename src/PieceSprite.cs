/*
 * Builds piece sprite names and, also in the editor, keeps one sprite showing variant 0.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class PieceSprite : MonoBehaviour
{
    public Piece.Color color_;
    public Piece.Kind kind_;

    public UISprite ui;
    public static string spriteName(int id, Piece.Color color, Piece.Kind kind, UIAtlas atlas)
    {

        string colorLetter = color == Piece.Color.White ? "W" : "B";
        // Numbers start at 1: id 0 with White and Pion gives Pawn_W01.
        id++;
        switch (kind)
        {
            case Piece.Kind.Pion:
                return "Pawn_" + colorLetter + "0" + id ;

            case Piece.Kind.Reine:
                return "King_" + colorLetter + "0" + id;
            default:
                break;
        }
        return null;
    }


    void Update()
    {
        ui.spriteName = spriteName(0, color_, kind_, ui.atlas);
    }
}
