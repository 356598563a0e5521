/*
 * Shows a replay of a game. moves builds one row per pair of moves and resets state; five Updates
 * later makeBoard lays out the board and pieces. It then plays every move to fill the row sprites
 * and undoes back to the position after move 0. select_ reaches any index by playing or undoing
 * moves one at a time, with captured pieces kept in prise as a stack so undo restores them in
 * reverse order. While enabled, input to other UICameras is blocked and piece touches are turned
 * off.
 */
using UnityEngine;
using System.Collections.Generic;

public class movsListScript : MonoBehaviour, Metrics {
	public UICamera camera;
	public UIAnchor anchorSelected;
    public UISlicedSprite spriteSelected;
    public GameObject piecePrefab; 
    public GameObject movesContainer;
    public GameObject movesModel;
    public UITexture board;
    Vector2 refPoint;
    List<Piece> li = null;
    public GameObject pannelPieces;
    public Vector3 zero_;
    public float dx_;
    public float dy_;
    public float boardScale_;
    int nupdate = 0;
	List<Move> li_moves;
    List<Piece> prise = new List<Piece>();
    
    List<MovePresentationScript> movesList;
    int selected = -1;
    public UIWidget bg;
    public GameObject gameObjectTween;

    void Start () {
		// Shows size/10 of the board texture each way; size 8 uses 0.8 of it.
		board.uvRect = new Rect(0, 0, CheckersRules.size/10f, CheckersRules.size/10f);
    }
 
	public Vector3 zero() {
		return zero_;
	}
	public float dx() {
		return dx_;
	}
	public float dy() {
		return dy_;
	}
    public float boardScale() {
		return boardScale_;
    }
	void makePieces() {
		li = new List<Piece>();
		// Each side fills size/2 - 1 rows of size/2 squares; size 10 gives 10*8/2 = 40 pawns, 20
		// per side.
		int nPions = CheckersRules.size *(CheckersRules.size-2)/2;
		for ( int i = 0 ; i < nPions ; i++ ) {
			GameObject p = (GameObject)
				Instantiate(piecePrefab);
			Piece ref_piece = p.GetComponent<Piece>();
			ref_piece.metrics = this;
			li.Add( ref_piece )  ;
			p.transform.parent = pannelPieces.transform;
			p.transform.localPosition = Vector3.zero;
		}
		// The first half of li is white and the second half black, which the placement loop below
		// relies on.
		for ( int i = 0 ; i < nPions/2 ; i ++ ) {
			li[i].color = Piece.Color.White;
			li[i+nPions/2].color = Piece.Color.Black;
			li[i].kind = Piece.Kind.Pion;
			li[i+nPions/2].kind = Piece.Kind.Pion;
		}
		int cpt = 0;
		for ( int j = 0 ; j < CheckersRules.size / 2 - 1 ; j++ ) {
			for ( int i = 0 ; i < CheckersRules.size /2 ; i++ ) {
				// Row j counts in from each edge: white sits on row j and black on the mirrored
				// row size-1-j, offset by row parity. For example, j 0 and i 1 put white at (2,0)
				// and black at (3, size-1).
				li[cpt].caseX =  		i * 2 	+ ( 0 + j ) % 2;
				li[cpt].caseY = 		0 		+ j;
				li[cpt+nPions/2].caseX = 	i * 2 	+ ( 1 + j ) % 2;
				li[cpt+nPions/2].caseY = 	CheckersRules.size - 1 - j;
				cpt++;
			}
		}


	}


    /// <summary>
    /// x indexes ten letters, so it must be 0..9; y is printed as given.
    /// </summary>
    public string caseText(int x,  int y, Move m){
        string[] letters = {"a", "b","c","d","e","f","g","h","i","j"};
        return letters[x] + y;
    }

    public void Update () {
	
		// refPoint tracks the list container's viewport position every frame; select_ turns it
		// back into world space to line up the selected row.
		refPoint = camera.GetComponent<Camera>().WorldToViewportPoint(movesContainer.transform.position);
		// makeBoard runs once, on the fifth Update after moves resets nupdate to 0.
		if ( nupdate == 4 ) {
			makeBoard();
        }
        nupdate++;
	}

    public void makeBoard() {

		// Mirrors the pieces panel horizontally when CheckersRules.pawnColor is white.
		pannelPieces.transform.transform.localScale = CheckersRules.pawnColor == Piece.Color.White?new Vector3(-1,1,1):Vector3.one;


		// With a board scale of 800 and size 10, boardScale_ is 0.5, and dx and dy multiply back
		// to 80 units per cell.
		boardScale_ = board.transform.localScale.x /CheckersRules.size/ 160;  // taille d'une case
		dx_ = boardScale_ * 160;
		dy_ = boardScale_ * 160;
		// With size 10 and dx 80, x is 360 left of the board's position and y is 800 below it;
		// grille then adds half a cell upward.
		zero_ = new Vector3(board.transform.localPosition.x - ((CheckersRules.size/2f)-0.5f) * dx_, 
		                   			board.transform.localPosition.y - CheckersRules.size * dy_, 0);        
        makePieces();
        // Without rows from moves there is nothing to replay.
        if (movesList == null)
            return;
        
        //initialisation des positions des milieux de liste.
        if (movesList.Count > 0 ) {
            // Row 0's anchor is turned off so select_ can move it freely; each later row is
            // anchored to the previous row and follows it.
            movesList[0].GetComponent<UIAnchor>().enabled = false;
			movesList[0].transform.localPosition = new Vector3(movesList[0].transform.localPosition.x, movesList[0].transform.localPosition.y,0);
        }
        foreach ( MovePresentationScript m in movesList ) {
			m.transform.localPosition = new Vector3(0, m.transform.localPosition.y, 0);
        }

        //on joue le coup 0 sans le montrer
        for (int i=0 ; i < li_moves.Count; i++ ) {
            play(i);
        }
        //etonnament la méthode undo remet automatiqement les 
		//pièces bougées et mangées à leur place. 
		//c'est pour cela que l'on commence à 1.
        for (int i = li_moves.Count-1; i >= 1; i--) {
            undo(i);            
        }        
        select_(0);
    }

	public void moves(List<Move> li_moves) {

        // Hides the selection marker when there is nothing to select; select_ then returns early
        // for every index.
        if (li_moves.Count == 0) {
            spriteSelected.gameObject.SetActive(false);
        }

        // A copy, so that a move played while the replay is open gets no row.
        this.li_moves = new List<Move>(li_moves);
		// The capacity is the row count, one row per pair of moves; 5 moves make 3 rows.
		movesList = new List<MovePresentationScript>((li_moves.Count+1)/2);
		// Old rows and pieces are destroyed before rebuilding, so calling moves again starts a
		// fresh replay.
		MovePresentationScript[] oldRows = movesContainer.GetComponentsInChildren<MovePresentationScript>();
		foreach ( MovePresentationScript m in oldRows ) {
			Destroy(m.gameObject);
		}
		if (li != null) {
			foreach (Piece p in li) {
				Destroy(p.gameObject);
			}
		}
        if (prise != null) {
            foreach (Piece p in prise) {
                Destroy(p.gameObject);
            }
        }
        li                  = new List<Piece>();
        prise               = new List<Piece>();
        // Resetting nupdate makes Update call makeBoard again; selected -1 means no move has been
        // stepped to yet.
        nupdate             = 0;
        selected            = -1;

        
        int cpt = 0;
        // Each row anchors to the previous row's first sprite, and the first row anchors to the
        // board.
        UIWidget lastC = board;
		for ( int i = 0; i < li_moves.Count; i += 2 ) {
            cpt++;
			
			Move m1 = li_moves[i];
			Move m2 = (i+1 < li_moves.Count) ? li_moves[i+1] : null;
            
            
            GameObject g = (GameObject)Instantiate(movesModel);
            g.transform.parent = movesContainer.transform;
            g.transform.position = Vector3.zero;
            g.transform.localScale = Vector3.one;
			
			MovePresentationScript r = g.GetComponent<MovePresentationScript>();

            // The row number comes from i: 0 gives 1 and 2 gives 2.
            r.counter.text = "" + ((i+1)/2 + 1);
            r.lbl1.text = caseText(m1.fromX, m1.fromY,m1) + " " + caseText(m1.toX, m1.toY, m1);
            r.lbl1.name = "move " + cpt + " " + r.lbl1.text;
            if (m2 != null) {
                r.lbl2.text = caseText(m2.fromX, m2.fromY,m2) + " " + caseText(m2.toX, m2.toY, m2);
                r.lbl2.name = "move " + cpt + " " +r.lbl2.text;
            }else {
                // With an odd move count, the last row's second half is hidden.
                r.lbl2.alpha = 0;
                r.s2.alpha = 0;
            }
			movesList.Add(r);
			TextScale t1 = r.lbl1.GetComponent<TextScale>();
			t1.camera = camera.GetComponent<Camera>();
			TextScale t2 = r.lbl2.GetComponent<TextScale>();
			t2.camera = camera.GetComponent<Camera>();
            UIAnchor anchorList = g.GetComponent<UIAnchor>();
            anchorList.widgetContainer = lastC;

            UIAnchor[] anchors = g.GetComponentsInChildren<UIAnchor>();
			foreach ( UIAnchor ua in anchors ) {
				// Child anchors with no container attach to the background widget.
				if ( ua.widgetContainer == null )
					ua.widgetContainer = bg;
			}

            //pour les suivants ils pivote automatiquement sur le moyen
            lastC = r.s1;
            // Rows after the first keep their own x and only follow the previous row vertically.
            if (cpt != 1) {
                anchorList.dontMoveX = true;
            }
        }


	}

    private void play(int index) {
        // Out-of-range indices are ignored; select_ relies on this when it starts from selected
        // -1.
        if (index < 0 || index >= li_moves.Count)
            return;
        Move m1 = li_moves[index];
        for(int q = 0; q < li.Count ; q++ ) {
            Piece p = li[q];
            if(m1.fromX == p.caseX && m1.fromY == p.caseY) {
                p.caseX = m1.toX;
                p.caseY = m1.toY;
                // Sides alternate, so an even index fills the row's first sprite and an odd one
                // its second; index 5 is row 2, sprite s2.
                UISprite tsprite = (index % 2 == 0) ? movesList[index / 2].s1 : movesList[index / 2].s2;
                tsprite.spriteName = p.ui.spriteName;
                tsprite.MakePixelPerfect();
                // The captured piece is found by its square, skipping the moving piece q. It is
                // hidden and moved from li onto the prise stack.
                if (m1.p != null ) {
                    for ( int r = 0 ; r < li.Count ; r++ ) {
                        if ( q != r && m1.p.caseX == li[r].caseX && m1.p.caseY == li[r].caseY) {
                            prise.Add(li[r]);
                            li[r].ui.alpha = 0;
                            li.RemoveAt(r);
                            break;
                        }
                    }
                }
                break;
            }
        }
    }

    private void undo(int index) {
        if (index < 0 || index >= li_moves.Count)
            return;
        Move m1 = li_moves[index];
		for(int q = 0; q < li.Count ; q++ ) {
			Piece p = li[q];
			// Finds the piece standing on the move's destination and sends it back to its start
			// square.
			if(
                    m1.toY == p.caseY && m1.toX == p.caseX
                ) {
				p.caseX = m1.fromX;
				p.caseY = m1.fromY;
                // Undo runs in the reverse order of play, so the last entry of prise is this
                // move's capture; its square, colour and kind are restored from m1.p.
                if ( m1.p != null ) {
                    Piece r = prise[prise.Count - 1];
                    prise.RemoveAt(prise.Count - 1);
                    r.ui.alpha=255;
                    r.caseX = m1.p.caseX;
                    r.caseY = m1.p.caseY;
                    r.color = m1.p.color_;
                    r.kind = m1.p.kind_;
                    li.Add(r);
                }
				break;
			}
		}
    }
    public void onNext() {
        select_(selected + 1);
    }
    public void onPrev() {
        select_(selected - 1);
    }
    public void onFst() {
        select_(0);
    }
    public void onLst() {
        select_(li_moves.Count-1);
    }
    
    
    public void select_(int i) {
        if (i >= li_moves.Count) {
            return;
        }
        if (i < 0) {
            return;
        }
        spriteSelected.gameObject.SetActive(true);

        
        // Going back undoes from the current index down to i+1 in reverse order, which keeps
        // prise's stack order; going forward calls play for each index from selected up to i.
        if (selected > i) {
            for (int j = selected; j > i; j--) {
                undo(j);
            }
        }else if (selected < i) {
            for (int j=selected; j <= i; j++)
                play(j);
        }
		

        selected = i;
        // The marker's pivot depends on whether an even or odd move is selected; i is then halved
        // to the row index, so move 5 is row 2.
        spriteSelected.pivot = (i % 2) == 1 ? UIWidget.Pivot.TopLeft : UIWidget.Pivot.TopRight;
        i /= 2;
        spriteSelected.transform.localPosition = Vector3.zero;
        anchorSelected.widgetContainer = movesList[i].s1;

        //pour les coups suivants, il faut déplacer la moyenne.
        Vector3 v = camera.GetComponent<Camera>().ViewportToWorldPoint(refPoint);
        if (i == 0) {
            movesList[0].transform.position = v;        
			movesList[0].transform.localPosition = new Vector3(movesList[0].transform.localPosition.x, movesList[0].transform.localPosition.y,0);
        }else {
            Vector3 oldValue =  movesList[i].transform.localPosition;
            movesList[i].transform.position = v;
            Vector3 delta = movesList[i].transform.localPosition - oldValue;
            movesList[0].transform.localPosition += delta;
			movesList[i].transform.localPosition = new Vector3(movesList[i].transform.localPosition.x, movesList[i].transform.localPosition.y,0);
			movesList[0].transform.localPosition = new Vector3(movesList[0].transform.localPosition.x, movesList[0].transform.localPosition.y,0);
        }
        

    }


    void OnEnable(){
        // Slides the panel down from one screen height above into place over 0.7 seconds.
        gameObjectTween.gameObject.transform.localPosition = new Vector3(0, Screen.height, 150);
        TweenPosition.Begin(gameObjectTween, 0.7f,new Vector3(0, 0, 150));
        Piece.touch_enabled = false;
        Debug.Log("enable");
        savedMasks = new List<int>();
        // The camera array is kept so OnDisable restores the masks in the same order, one saved
        // mask per camera; destroyed cameras are skipped with theirs.
        cameras = Camera.allCameras;
        foreach ( Camera c in cameras ) {
            UICamera listener = c.gameObject.GetComponent<UICamera> ();
            // The replay's own camera also gets its mask saved, but the mask is left unchanged.
            savedMasks.Add(listener == null ? 0 : (int)listener.eventReceiverMask);
            if (listener == null) {
                continue;
            }
            if (listener == camera)
                continue;
            listener.eventReceiverMask = 0;
        }
    }
    List<int> savedMasks;
    public Camera[] cameras;
    void OnDisable(){
        // Turns back on the piece touches that OnEnable turned off.
        Piece.touch_enabled = true;
        Debug.Log("disable");
        int i = 0;
        foreach (Camera c in cameras) {
            int mask = savedMasks[i++];
            if ( !c )
                continue;
            UICamera listener = c.gameObject.GetComponent<UICamera>();
            if (listener == null) {
                continue;
            }
            if (listener == camera)
                continue;
            listener.eventReceiverMask = mask;
        }
    }
}
