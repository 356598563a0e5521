/*
 * Runs a checkers game in Unity. It keeps the rule settings in statics, creates the pieces, and
 * rebuilds a square grid of Piece references (dataBoard) from each piece's square through reset.
 * It also tracks turns, history and undo, square highlights, board rotation and the end of the
 * game. Each move is written to PlayerPrefs as it is played, so that a later Start can rebuild an
 * unfinished game by replaying it through tryMove. Update finishes setup over its second, fourth
 * and fifth frames. It also starts an AI search on a background thread and applies the chosen move
 * on the main thread once the result is ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;

/// <summary>
/// Also serves as the Metrics source for every piece it creates. Start passes itself to each piece,
/// and supersizeme fills the four values that the getters return.
/// </summary>
public class CheckersRules : MonoBehaviour, Metrics {
	/// <summary>
	/// Start derives the piece count from this value: 24 for 8, 12 for 6 and 40 for any other size.
	/// </summary>
	public static int size = 6;
	/// <summary>
	/// When White, Start mirrors both the pieces and the colliders horizontally with an x scale of
	/// -1.
	/// </summary>
	public static Piece.Color pawnColor = Piece.Color.Black;
	public static bool take_rev = false;
	public static bool long_dames = false;
	public static bool must_take = false;
	public Sounds sounds;

	/// <summary>
	/// new_difficulty holds the chosen level until OnPlayNewDifficulty copies it here and reloads
	/// the scene.
	/// </summary>
	public static int difficulty;
	private int new_difficulty;

	/// <summary>
	/// Consumed at frame 5 by checksavedGame and then set back to null, so the next scene load
	/// starts a new game.
	/// </summary>
	public static SavedGame savedGame = null;
	public static bool AIPlayBlack = true;
	public static bool AIPlayWhite = false;
	/// <summary>
	/// When set, Start picks at random which colour the AI plays, before any other setup reads the
	/// AI flags.
	/// </summary>
	public static bool playRandom = false;

	public UICamera mainCamera;
	public UICamera UICamera;
	public GameObject piecePrefab;
	public UITexture board;
	public Mode2Players mode2players = Mode2Players.J1_Vs_J2;
	public List<Piece> li;
	[HideInInspector]
	public List<GameObject> cases;
	public GameObject colliders;
	public GameObject colliderPrefab;
	public PlayerScript player1;
	public PlayerScript player2;
	PlayerScript playerWhite;
	PlayerScript playerBlack;
	[HideInInspector]
	public float addonRotation = 0;
	[HideInInspector]
	public float addonRotationBase = 0;
	public bool showLegalMoves = false;
	public UIState uistate = UIState.InGame;
	public UIObjects ui;
	public UIAtlas PiecesPack;
	private int baseRotation = 0;
	public bool initialized = false;
	public GameObject captureePrefab;
	/// <summary>
	/// These two counters are restored from each undone Move. checkState compares them with its
	/// draw thresholds.
	/// </summary>
	public int lastPriseCount;
	public int lastPawnMove;

	public enum UIState {
		InGame,
		InSettings,
		InReplay,
		InRate,
	}

	/// <summary>
	/// The length, in seconds, of the eased board turn in Update.
	/// </summary>
	const float time_retournement = 0.7f;

	enum State {
		None,
		CheckMate,
		Pat,
		TimeOver,
	}

	float startAnim;
	float rotated = 0;

	/// <summary>
	/// Receives the level as a string. Int32.Parse throws if the string is not numeric.
	/// </summary>
	public void onChangeDifficulty(object o) {
		string s = o as string;
		new_difficulty = Int32.Parse(s);
	}

	public void OnPlayNewDifficulty() {
		difficulty = new_difficulty;
		OnNewGame();
	}

	/// <summary>
	/// Builds the rule suffix for tracking paths. Size 8, for example, gives "/size_8x8", followed
	/// by one segment for each of the four rule settings.
	/// </summary>
	public string serparams() {
		return "/size_"+size+"x"+size+
			(take_rev ? "_PrendEnArriere":"_PrendPasEnArriere")+
			(long_dames ? "_LongsDeplacements":"_DeplacementsCourts")+
			(must_take ? "_CaptureObligatoire":"_CapturesPasObligatoires")+
			(pawnColor == Piece.Color.Black ? "_damesSurLesNoirs":"_damesSurLesBlancs");
	}

	public void onGotoHome2() {
		StartCoroutine(onGotoHome3());
	}

	/// <summary>
	/// Waits one frame before showing the confirm panel. onGotoHome2 passes this as the callback
	/// that runs after the settings panel hides.
	/// </summary>
	public IEnumerator onGotoHome3() {
		yield return 1;
		ui.backConfirm.SetActive(true);
	}

	public void onGotoHome() {
		if(ui.settings.activeSelf) {
			uistate = UIState.InGame;
			ui.settingsScript.hide(onGotoHome2);
		} else {
			ui.backConfirm.SetActive(true);
		}
	}

	public void showBackConfirm() {
		// Toggles the panel only while the settings are closed and the rating view is not showing.
		if(!ui.settings.activeSelf && uistate != UIState.InRate) {
			ui.backConfirm.SetActive(!ui.backConfirm.activeSelf);
		}
	}

	public void OnClickBackUI() {
		if(uistate == UIState.InSettings) {
			Piece.touch_enabled = true;
			ui.settingsScript.hide(()=>{});
			uistate = UIState.InGame;
			player1.continueTimer();
			player2.continueTimer();
		} else if(uistate == UIState.InRate) {
			ui.rate.gameObject.SetActive(false);
		}
	}

	public void OnClickMenu() {
		uistate = UIState.InSettings;
		Piece.touch_enabled = false;
		ui.settings.SetActive(true);
		ui.SavedMessage.SetActive(false);
		player1.pauseTimer();
		player2.pauseTimer();
	}

	/// <summary>
	/// Undoes one history entry. It moves the piece from the destination back to the source square
	/// and restores the counters and mustFrom. A captured piece whose sprite is still enabled was
	/// only marked en_rafle, so clearing the flag is enough. Otherwise capture2 removed it, so its
	/// icon is destroyed and the piece goes back into li. reset then rebuilds dataBoard from the
	/// restored squares.
	/// </summary>
	private void cancelLastMove() {
		if(Piece.selected != null) {
			Piece.selected.dragEnd();
		}
		// A running search reads li and dataBoard, so it ends before they change.
		if(thread != null) {
			thread.thread.Join();
		}
		thread = null;
		lastMove = null;
		aiInPlay = false;
		if(history.Count == 0) {
			return;
		}
		Move m = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		// Keeps the stored move count equal to the history length, so a resume replays only the
		// moves that remain.
		PlayerPrefs.SetInt("last_game", history.Count);
		lastPawnMove = m.lastPawnMove;
		lastPriseCount = m.lastPriseCount;
		checkUndoButton();
		// The piece is looked up at the destination before reset runs, while dataBoard still shows
		// the position after the move.
		var p = dataBoard[m.toX][m.toY];
		p.caseX = m.fromX;
		p.caseY = m.fromY;
		Piece.mustFrom = m.mustFrom;
		if(m.p != null) {
			m.p.gameObject.SetActive(true);
			if(m.p.ui.enabled) {
				m.p.en_rafle = false;
			} else {
				// capture2 puts the icon in the stack of the side to move, so a white piece's icon
				// sits with the black player.
				var ow = (m.p.color==Piece.Color.White ? playerBlack : playerWhite);
				var pc = ow.pieces_capturees[ow.nPieceCapturees - 1];
				ow.pieces_capturees.RemoveAt(ow.nPieceCapturees - 1);
				--ow.nPieceCapturees;
				pc.transform.parent = null;
				Destroy(pc.gameObject);
				li.Add(m.p);
				m.p.transform.parent = transform;
				m.p.resetBitmap();
				m.p.place();
				m.p.ui.enabled = true;
				m.p.enabled = true;
			}
		}
		// The side whose move was undone gets to play again.
		WhiteToPlay = (p.color_ == Piece.Color.White ? true : false);
		// is_dame records the rank before the move. A piece promoted by this move is turned back
		// into a Pion.
		if(!m.is_dame) {
			p.kind = Piece.Kind.Pion;
		}
		reset();
	}

	/// <summary>
	/// Undoes entries until the remaining last entry was made by a different colour than the first
	/// entry undone. A single turn that spans several history entries is therefore undone as a
	/// whole. For example, with history W,B,B, both B entries are undone and the loop stops with W
	/// on top.
	/// </summary>
	public void cancelLastMove_aux() {
		if(history.Count == 0) {
			return;
		}
		Move m = history[history.Count - 1];
		// The piece standing on the destination square identifies the colour that made the move.
		var colr = dataBoard[m.toX][m.toY].color_;
		while(true) {
			cancelLastMove();
			if(history.Count == 0) {
				break;
			}
			m = history[history.Count - 1];
			var col = dataBoard[m.toX][m.toY].color_;
			if(col != colr) {
				break;
			}
		}
		if(mode2players == Mode2Players.J1_Vs_J2) {
			addonRotation += addonRotationBase * (WhiteToPlay ? 1:-1);
			startAnim = Time.time;
		}
	}

	public void OnClickBackIngame() {
		// When the AI plays white, its first move cannot be undone alone, so at least two moves
		// must exist.
		if(history.Count < 2 && AIPlayWhite) {
			return;
		}
		if(history.Count == 0) {
			return;
		}

		player1.cancel();
		player2.cancel();
		cancelLastMove_aux();
		(WhiteToPlay ? playerWhite : playerBlack).ToPlay();
		(WhiteToPlay ? playerBlack : playerWhite).OtherToPlay();
		show_hide_highlight();
		// If undoing leaves the AI to move, undo again so that the human is back on their own
		// turn. Recursion stops once the history is empty or the guard above applies.
		if(WhiteToPlay && AIPlayWhite) {
			OnClickBackIngame();
		} else if(!WhiteToPlay && AIPlayBlack) {
			OnClickBackIngame();
		}
	}

	public void onShowReplay() {
		ui.settingsScript.hide(onShowReplay2);
		ui.settings.GetComponent<AdsHider>().skip = true;
	}

	public void onShowReplay2() {
		ui.replayObject.gameObject.SetActive(true);
		ui.replayObject.moves(history);
		uistate = UIState.InReplay;
	}

	public void onHideReplay() {
		Piece.touch_enabled = true;
		ui.replayObject.gameObject.SetActive(false);
		player1.continueTimer();
		player2.continueTimer();
		uistate = UIState.InGame;
	}

	public bool WhiteToPlay = true;

	/// <summary>
	/// Copies the settings, board, timers and AI level into a new SavedGame. moves is assigned the
	/// history list itself, so it is the same list object.
	/// </summary>
	public SavedGame getSauvegarde() {
		SavedGame sav = new SavedGame();
		sav.size = size;
		sav.take_rev = take_rev;
		sav.long_dames = long_dames;
		sav.must_take = must_take;
		sav.pawnColor = pawnColor;
		sav.piecesColors = new Piece.Color[size][];
		sav.piecesKinds = new Piece.Kind[size][];
		for(int i = 0; i < size; i++) {
			sav.piecesColors[i] = new Piece.Color[size];
			sav.piecesKinds[i] = new Piece.Kind[size];
			for(int j = 0; j < size; j++) {
				// Empty squares store the enum value 0 for both colour and kind.
				sav.piecesColors[i][j] = (dataBoard[i][j] == null ? 0 : dataBoard[i][j].color);
				sav.piecesKinds[i][j] = (dataBoard[i][j] == null ? 0 : dataBoard[i][j].kind);
			}
		}
		sav.moves = history;
		sav.pvp = !(AIPlayWhite || AIPlayBlack);
		sav.aiLvl = difficulty;
		sav.incrUID();
		sav.whiteToPlay = WhiteToPlay;
		// Marks the human side. It is false only when the AI plays white.
		sav.playedWhite = !AIPlayWhite;
		sav.date = DateTime.Now.ToBinary();
		sav.timeWhite = playerWhite.remaining;
		sav.timeBlack = playerBlack.remaining;
		sav.timeAddonWhite = PlayerScript.timeAddon;
		sav.initialTime = PlayerScript.initialTime;
		return sav;
	}

	public void OnSaveGame(GameObject g) {
		ui.saveButton.SetActive(false);
		SavedGame sav = getSauvegarde();
		sav.save();
		ui.SavedMessage.SetActive(true);
	}

	public void OnChangeDamier(object newTexture) {
		board.mainTexture = newTexture as Texture;
		// A new board texture can change the board scale, so the square metrics are computed
		// again.
		supersizeme();
	}

	public void OnChangePieces(object newAtlas) {
		PiecesPack.replacement = (newAtlas as GameObject).GetComponent<UIAtlas>();
		foreach(var p in li) {
			p.resetBitmap();
		}
	}

	public void OnNewGame() {
		LoadSceneScript.LoadLevel("ingame");
	}

	public void onGotoStats() {
		LoadSceneScript.LoadLevel("stats");
	}

	public void OnShowTimer(GameObject timer) {
		var c = timer.GetComponent<UICheckbox>();
		player1.showTimer = c.isChecked;
		player2.showTimer = c.isChecked;
		player1.showHideTimer();
		player2.showHideTimer();
	}

	private void checkUndoButton() {
		// Same rule as the guard in OnClickBackIngame: shown when there is history, except for the
		// AI's lone opening move as white.
		ui.undoButton.SetActive(history.Count != 0 && (history.Count != 1 || !AIPlayWhite));
	}

	public void OnShowLegalMoves(GameObject b) {
		var c = b.GetComponent<UICheckbox>();
		showLegalMoves = c.isChecked;
		show_hide_highlight();
	}

	public void OnSound(GameObject g) {
		AudioListener.volume = g.GetComponent<UICheckbox>().isChecked ? 1 : 0;
		NGUITools.soundVolume = AudioListener.volume;
	}

	/// <summary>
	/// The mode arrives as a numeric string cast to Mode2Players. In J1_Vs_J2 with two humans, the
	/// board faces the side to move and turns 180 each turn. In every other case, it stays at
	/// baseRotation and does not turn per turn.
	/// </summary>
	public void OnChangeMode(object newMode) {
		var a = newMode as string;
		var mode = (Mode2Players)Int32.Parse(a);
		mode2players = mode;
		if(mode == Mode2Players.J1_Vs_J2) {
			if(!AIPlayBlack && !AIPlayWhite) {
				baseRotation = 0;
				addonRotationBase = 180;
				// Angles are taken around Vector3.back. With black to move, the board turns 180
				// degrees.
				board.transform.parent.localRotation = Quaternion.Euler(Vector3.back * (baseRotation + (WhiteToPlay ? 0 : 180)));
			} else {
				board.transform.parent.localRotation = Quaternion.Euler(Vector3.back * (baseRotation));
			}
		} else {
			board.transform.parent.localRotation = Quaternion.Euler(Vector3.back * (baseRotation));
			addonRotationBase = 0;
		}
	}

	/// <summary>
	/// baseRotation is 180 only when the AI plays white alone, so the human sees the board from
	/// black's side. checksavedGame calls this again after it changes the AI flags.
	/// </summary>
	void Awake() {
		ui.rate.rules = this;
		if(!AIPlayBlack && AIPlayWhite) {
			baseRotation = 180;
			addonRotationBase = 0;
		} else if(!AIPlayBlack && !AIPlayWhite) {
			baseRotation = 0;
			addonRotationBase = 180;
		} else {
			baseRotation = 0;
			addonRotationBase = 0;
		}
	}

	void Start() {
		if(playRandom) {
			// Picks a side with an even or odd System.Random value.
			var b = new System.Random().Next() % 2 == 1;
			AIPlayBlack = b;
			AIPlayWhite = !b;
		}
		if(savedGame != null) {
			size = savedGame.size;
			must_take = savedGame.must_take;
			long_dames = savedGame.long_dames;
			take_rev = savedGame.take_rev;
			pawnColor = savedGame.pawnColor;
		}
		// Without a savedGame, a stored unfinished game overrides the defaults. Its size must be
		// known here, before the pieces are created.
		if(savedGame == null && PlayerPrefs.GetInt("last_game") != 0) {
			size = PlayerPrefs.GetInt("last_game_size");
			take_rev = PlayerPrefs.GetInt("last_game_take_rev") != 0;
			long_dames = PlayerPrefs.GetInt("last_game_long_dames") != 0;
			must_take = PlayerPrefs.GetInt("last_game_must_take") != 0;
			pawnColor = (Piece.Color)PlayerPrefs.GetInt("last_game_pawnColor");
		}
		Piece.touch_enabled = true;
		// A multi-capture or a selection of the previous game ends with it.
		Piece.mustFrom = null;
		Piece.selected = null;
		// Against the AI, the timer is turned off (-1) and the selector's second picture is
		// cleared. If that picture was selected, the index steps back one entry.
		if(AIPlayWhite || AIPlayBlack) {
			PlayerScript.initialTime = -1;
			ui.selectorMode.pictures[1].picture = null;
			if(ui.selectorMode.pictures[ui.selectorMode.index].picture == null) {
				--ui.selectorMode.index;
				ui.selectorMode.check();
			}
		}
		aiInPlay = false;
		ui.settingsScript.hideNow();
		UICamera.gameObject.SetActive(true);
		ui.goodJob.gameObject.SetActive(false);
		ui.badJob.gameObject.SetActive(false);
		ui.nullJob.gameObject.SetActive(false);

		transform.localScale = (pawnColor == Piece.Color.White ? new Vector3(-1, 1, 1) : Vector3.one);
		colliders.transform.localScale = (pawnColor == Piece.Color.White ? new Vector3(-1, 1, 1) : Vector3.one);

		ui.SavedMessage.SetActive(false);

		li = new List<Piece>();
		// Each side gets (size/2 - 1) rows of size/2 pieces. That gives 6 + 6 for size 6, 12 + 12
		// for size 8 and 20 + 20 for size 10.
		int n = size == 8 ? 24 : size == 6 ? 12 : 40;
		for(int i = 0; i < n; i++) {
			var g = Instantiate(piecePrefab) as GameObject;
			var p = g.GetComponent<Piece>();
			p.rules = this;
			p.metrics = this;
			li.Add(p);
			g.transform.parent = transform;
			g.transform.localPosition = Vector3.zero;
		}
		// The first half of li is white and the second half is black. Index k and k + n/2 are
		// placed in matching rows.
		for(int i = 0; i < n / 2; i++) {
			li[i].color = Piece.Color.White;
			li[i].kind = Piece.Kind.Pion;
			li[i + n / 2].color = Piece.Color.Black;
			li[i + n / 2].kind = Piece.Kind.Pion;
		}
		int k = 0;
		// White fills rows from y = 0 upward, and black fills rows from y = size-1 downward with
		// the opposite parity. For size 6, white takes x = 0,2,4 at y = 0 and x = 1,3,5 at y = 1.
		// Black takes x = 1,3,5 at y = 5 and x = 0,2,4 at y = 4.
		for(int i = 0; i < size / 2 - 1; i++) {
			for(int j = 0; j < size / 2; j++) {
				li[k].caseX = j * 2 + i % 2;
				li[k].caseY = i;
				li[k + n / 2].caseX = j * 2 + (i + 1) % 2;
				li[k + n / 2].caseY = size - 1 - i;
				k++;
			}
		}
		reset();
		// player1 is always white and player2 is always black.
		playerWhite = player1;
		playerBlack = player2;
		playerWhite.ai = AIPlayWhite;
		playerBlack.ai = AIPlayBlack;
	}

	/// <summary>
	/// Runs once, at frame 5, after the collider grid exists. A SavedGame sets the AI flags and
	/// timers, then its moves are replayed from a fresh reset. A stored unfinished game is replayed
	/// next, if there is one. Then Awake runs again for the rotation, and initialized is set.
	/// </summary>
	private void checksavedGame() {
		if(savedGame != null) {
			if(savedGame.pvp) {
				AIPlayWhite = false;
				AIPlayBlack = false;
			} else if(savedGame.playedWhite) {
				AIPlayWhite = false;
				AIPlayBlack = true;
			} else {
				AIPlayWhite = true;
				AIPlayBlack = false;
			}
			// The settings come first: the first replayed move stores them for a resume.
			PlayerScript.timeAddon = (int)savedGame.timeAddonWhite;
			PlayerScript.initialTime = (int)savedGame.initialTime;
			// Against the AI, timers are off and the saved level is used.
			if(AIPlayBlack || AIPlayWhite) {
				PlayerScript.timeAddon = -1;
				PlayerScript.initialTime = -1;
				difficulty = savedGame.aiLvl;
			}
			reset();
			foreach(var m in savedGame.moves) {
				dataBoard[m.fromX][m.fromY].tryMove(m.toX, m.toY);
			}
			if(AIPlayBlack) {
				Common.track("/LoadGame/AiPlayBlack/difficulty_" + difficulty + serparams());
			} else if(AIPlayWhite) {
				Common.track("/LoadGame/AiPlayWhite/difficulty_" + difficulty + serparams());
			} else {
				Common.track("/LoadGame/TwoPlayers/" + serparams());
			}
			// The players are restarted before the saved remaining times are written back.
			playerBlack.Start();
			playerWhite.Start();
			playerWhite.remaining = savedGame.timeWhite;
			playerBlack.remaining = savedGame.timeBlack;
			// Rebuilds the grid from the squares the pieces reached during the replay.
			reset();
			playerWhite.ai = AIPlayWhite;
			playerBlack.ai = AIPlayBlack;
		} else {
			if(AIPlayBlack) {
				Common.track("/NewGame/AiPlayBlack/difficulty_" + difficulty + serparams());
			} else if(AIPlayWhite) {
				Common.track("/NewGame/AiPlayWhite/difficulty_" + difficulty + serparams());
			} else {
				Common.track("/NewGame/TwoPlayers" + serparams());
			}
		}
		// Without a savedGame, the stored unfinished game is replayed with its settings and timers.
		if(savedGame == null && PlayerPrefs.GetInt("last_game") != 0) {
			continue_last_game();
		}
		if(AIPlayWhite && WhiteToPlay) {
			AIPlay();
		} else if(AIPlayBlack && !WhiteToPlay) {
			AIPlay();
		}
		savedGame = null;
		// The AI flags may have changed above, so baseRotation and addonRotationBase are computed
		// again.
		Awake();
		if(AIPlayBlack || AIPlayWhite) {
			StatPart.difficulty = difficulty;
			StatPart.start();
		}
		board.transform.parent.localRotation = Quaternion.Euler(Vector3.back * (baseRotation));
		initialized = true;
		checkUndoButton();
	}

	/// <summary>
	/// While true, add_history adds moves to the history but does not write them back to
	/// PlayerPrefs.
	/// </summary>
	bool nosave = false;
	private void continue_last_game() {
		nosave = true;
		// These values are the ones add_history stored with the first move of that game.
		AIPlayBlack = (PlayerPrefs.GetInt("last_game_AIPlayBlack") != 0);
		AIPlayWhite = (PlayerPrefs.GetInt("last_game_AIPlayWhite") != 0);
		difficulty = PlayerPrefs.GetInt("last_game_difficulty");
		int n = PlayerPrefs.GetInt("last_game");
		// The stored value is the number of moves. The loop stops at the first move whose source
		// square is empty.
		for(int i = 0; i < n; i++) {
			int fx = PlayerPrefs.GetInt("last_game_" + i + "_fx");
			int fy = PlayerPrefs.GetInt("last_game_" + i + "_fy");
			int tx = PlayerPrefs.GetInt("last_game_" + i + "_tx");
			int ty = PlayerPrefs.GetInt("last_game_" + i + "_ty");
			if(dataBoard[fx][fy] == null) break;
			dataBoard[fx][fy].tryMove(tx, ty);
		}
		playerWhite.ai = AIPlayWhite;
		playerBlack.ai = AIPlayBlack;
		PlayerScript.initialTime = PlayerPrefs.GetInt("last_game_timer_init");
		PlayerScript.timeAddon = PlayerPrefs.GetInt("last_game_timer_addon");
		// Start runs before the remaining times are written, so it does not overwrite them.
		player1.Start();
		player2.Start();
		player1.remaining = PlayerPrefs.GetInt("last_game_timerP1");
		player2.remaining = PlayerPrefs.GetInt("last_game_timerP2");
		player1.updateChrono();
		player2.updateChrono();
		nosave = false;
	}

	/// <summary>
	/// Adds a move to the history and, unless nosave is set, writes it to PlayerPrefs. The first
	/// move also stores the game settings. Every move stores both timers, four coordinates under
	/// its index and the new count. For the third move (i = 2), the keys are "last_game_2_fx" and
	/// so on, and last_game becomes 3.
	/// </summary>
	public void add_history(Move m) {
		if(!nosave) {
			var i = history.Count;
			if(i == 0) {
				PlayerPrefs.SetInt("last_game_difficulty", difficulty);
				PlayerPrefs.SetInt("last_game_AIPlayBlack", AIPlayBlack ? 1 : 0);
				PlayerPrefs.SetInt("last_game_AIPlayWhite", AIPlayWhite ? 1 : 0);
				PlayerPrefs.SetInt("last_game_timer_init", PlayerScript.initialTime);
				PlayerPrefs.SetInt("last_game_timer_addon", PlayerScript.timeAddon);
				PlayerPrefs.SetInt("last_game_size", size);
				PlayerPrefs.SetInt("last_game_take_rev", take_rev ? 1 : 0);
				PlayerPrefs.SetInt("last_game_long_dames", long_dames ? 1 : 0);
				PlayerPrefs.SetInt("last_game_must_take", must_take ? 1 : 0);
				PlayerPrefs.SetInt("last_game_pawnColor", (int)pawnColor);
			}
			// The remaining times are stored as int, so any fraction is dropped.
			PlayerPrefs.SetInt("last_game_timerP1", (int)player1.remaining);
			PlayerPrefs.SetInt("last_game_timerP2", (int)player2.remaining);
			PlayerPrefs.SetInt("last_game_" + i + "_fx", m.fromX);
			PlayerPrefs.SetInt("last_game_" + i + "_fy", m.fromY);
			PlayerPrefs.SetInt("last_game_" + i + "_tx", m.toX);
			PlayerPrefs.SetInt("last_game_" + i + "_ty", m.toY);
			PlayerPrefs.SetInt("last_game", i + 1);
		}
		lastMove = m;
		history.Add(m);
		checkUndoButton();
	}
	
	List<Move> history = new List<Move>();
	Move lastMove;

	/// <summary>
	/// Remains null until frame 4 builds it. The highlight methods check for null before they use
	/// it.
	/// </summary>
	public UISprite[][] highlight;

	public void HighlightZORDER(int x, int y) {
		// A z of -20 draws the marker in front of the squares.
		highlight[x][y].transform.localPosition = new Vector3(highlight[x][y].transform.localPosition.x, highlight[x][y].transform.localPosition.y, -20);
	}

	/// <summary>
	/// Hides every marker, then marks the last move again. It returns early if a row or cell of the
	/// grid is still null.
	/// </summary>
	public void highlightEnd() {
		if(!showLegalMoves)return;
		if(highlight == null) return;
		for(int i = 0; i < size; i++) {
			if(highlight[i] == null) return;
			for(int j = 0; j < size; j++) {
				if(highlight[i][j] == null) return;
				highlight[i][j].enabled = false;
			}
		}
		HighlightLastMove();
	}

	private void HighlightLastMove() {
		if(!showLegalMoves)return;
		if(lastMove != null) {
			highlight[lastMove.toX][lastMove.toY].enabled = true;
			highlight[lastMove.toX][lastMove.toY].spriteName = "Mark_LasPlayed";
			HighlightZORDER(lastMove.toX, lastMove.toY);
		}
	}

	public void show_hide_highlight() {
		if(highlight == null) return;
		if(!showLegalMoves) {
			for(int i = 0; i < size; i++) {
				if(highlight[i] == null) return;
				for(int j = 0; j < size; j++) {
					if(highlight[i][j] == null) return;
					highlight[i][j].enabled = false;
				}
			}
		} else {
			highlightEnd();
		}
	}

	/// <summary>
	/// Marks every destination from the piece's allMoves, the selected square, and the last move.
	/// </summary>
	public void Highlight(int x, int y) {
		if(!showLegalMoves)return;
		if(dataBoard[x][y] == null) return;
		List<Move> highlight_moves = new List<Move>();
		dataBoard[x][y].allMoves(highlight_moves);
		foreach(Move m in highlight_moves) {
			highlight[m.toX][m.toY].enabled = true;
			highlight[m.toX][m.toY].spriteName = "Mark_Move";
			HighlightZORDER(m.toX, m.toY);
		}
		highlight[x][y].enabled = true;
		highlight[x][y].spriteName = "Mark_Selected";
		HighlightZORDER(x, y);
		HighlightLastMove();
	}

	/// <summary>
	/// Square geometry for the Metrics interface, filled by supersizeme.
	/// </summary>
	public Vector3 zero_;
	public float dx_;
	public float dy_;
	public float boardScale_;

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

	/// <summary>
	/// One square is a size-th of the board's x scale. boardScale_ is that width divided by 160.
	/// zero_ is the x of the first column's centre and the y of the board's lower edge. For
	/// example, an x scale of 960 at size 6 gives boardScale_ 1, dx_ 160, and zero_ at (bx-400,
	/// by-480).
	/// </summary>
	private void supersizeme() {
		boardScale_ = board.transform.localScale.x / size / 160;
		dx_ = boardScale_ * 160;
		dy_ = boardScale_ * 160;
		zero_ = new Vector3(board.transform.localPosition.x - (size / 2f - 0.5f) * dx_, board.transform.localPosition.y - size / 2f * dy_, 0);
		if(highlight != null) {
			for(int x = 0; x < size; x++) {
				for(int y = 0; y < size; y++) {
					var grille = highlight[x][y].GetComponent<grille>();
					grille.fixme(this);
				}
			}
		}
	}

	int frameCount = 0;

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(uistate == UIState.InSettings || uistate == UIState.InRate) {
				OnClickBackUI();
			} else if(uistate == UIState.InReplay) {
				onHideReplay();
			} else {
				showBackConfirm();
			}
		}
		++frameCount;
		// Frame 4: computes the metrics, redraws the pieces, creates one collider/highlight sprite
		// per square and marks white to move.
		if(frameCount == 4) {
			supersizeme();
			for(int i = 0; i < li.Count; i++) {
				li[i].resetBitmap();
			}
			highlight = new UISprite[size][];
			for(int x = 0; x < size; x++) {
				highlight[x] = new UISprite[size];
				for(int y = 0; y < size; y++) {
					var g = Instantiate(colliderPrefab) as GameObject;
					g.name = "collider " + x + " " + y;
					var spr = g.GetComponent<UISprite>();
					spr.enabled = false;
					var grille = g.GetComponent<grille>();
					grille.x = x;
					grille.y = y;
					g.transform.parent = colliders.transform;
					grille.fixme(this);
					g.transform.localRotation = Quaternion.Euler(Vector3.zero);
					// Each collider is scaled to the size of one square.
					g.transform.localScale = Vector3.one * 160 * boardScale_;
					cases.Add(g);
					highlight[x][y] = spr;
				}
			}
			playerWhite.ToPlay();
			playerBlack.OtherToPlay();
		} else if(frameCount == 2) {
			Vector2 bottomPoint = ui.boundBottomUICamera.GetComponent<Camera>().WorldToViewportPoint(ui.bottom_point_ref.transform.position);
			Vector2 topPoint = UICamera.GetComponent<Camera>().WorldToViewportPoint(player1.bound.transform.position);
			topPoint *= UICamera.GetComponent<Camera>().rect.height;
			bottomPoint *= ui.boundBottomUICamera.GetComponent<Camera>().rect.height;
			mainCamera.GetComponent<Camera>().rect = new Rect(0, bottomPoint.y + ui.boundBottomUICamera.GetComponent<Camera>().rect.y, mainCamera.GetComponent<Camera>().rect.width, topPoint.y - bottomPoint.y + ui.boundBottomUICamera.GetComponent<Camera>().rect.height - UICamera.GetComponent<Camera>().rect.height);
		} else if(frameCount == 5) {
			checksavedGame();
		}
		// When no piece is animating, this step turns the board by 5% of the rotation still
		// pending. For example, 180 turns by 9 and leaves 171.
		if(!inAnim()) {
			float playbackSpeed = 0.05f;
			float increase = addonRotation * playbackSpeed;
			board.transform.parent.Rotate(Vector3.forward * increase);
			addonRotation -= increase;
		}
		// Eased turn over time_retournement: r = addonRotation*(1+sin((t-0.5)π))/2 goes from 0 at
		// t = 0, through half at t = 0.5, to all of it at t = 1. Only the difference from rotated
		// is applied each frame. At the end, the rest is applied and both values are cleared.
		if(!inAnim()) {
			float t = Time.time - startAnim;
			if(t < time_retournement) {
				t /= time_retournement;
				float r = (addonRotation * (1 + Mathf.Sin((t - 0.5f) * Mathf.PI))) / 2;
				board.transform.parent.Rotate(Vector3.forward * (r - rotated));
				rotated = r;
			} else {
				board.transform.parent.Rotate(Vector3.forward * (addonRotation - rotated));
				addonRotation = 0;
				rotated = 0;
			}
		} else {
			// While pieces are moving, the start time keeps being reset, so the turn begins after
			// the animation.
			startAnim = Time.time;
		}
		// Starts a search when the AI is to move, none is running, no piece is animating and the
		// game is not over.
		if(!aiInPlay && !inAnim()) {
			if((WhiteToPlay && AIPlayWhite) || (!WhiteToPlay && AIPlayBlack)) {
				if(state == State.None) {
					AIPlay();
				}
			}
		}
		if(thread != null) {
			// apply runs on the main thread. If it fell back to a random move, aiInPlay stays
			// true, so the thread is kept and that move is applied on the next frame.
			if(thread.ready) {
				thread.apply();
				if(!aiInPlay) {
					thread = null;
				}
			} else {
				Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;
			}
		}
	}

	public bool inAnim() {
		foreach(var p in li) {
			if(p.inAnim()) {
				return true;
			}
		}
		return false;
	}

	public Piece[][] dataBoard;

	/// <summary>
	/// Rebuilds the grid from li alone, so pieces removed by capture2 are left out. If two pieces
	/// share a square, the later one in li wins.
	/// </summary>
	public void reset() {
		dataBoard = new Piece[size][];
		for(int i = 0; i < size; i++) {
			dataBoard[i] = new Piece[size];
		}
		foreach(var p in li) {
			dataBoard[p.caseX][p.caseY] = p;
		}
	}

	public bool inBoard(int x, int y) {
		return x >= 0 && y >= 0 && y < size && x < size;
	}

	public bool turn(Piece.Color c) {
		return (((c == Piece.Color.White) == WhiteToPlay));
	}

	/// <summary>
	/// Before initialized is set, this only flips the side to move. After that, it also updates the
	/// timers, turns the board, checks for game end and refreshes the highlights.
	/// </summary>
	public void justPlayed() {
		ui.saveButton.SetActive(true);
		if(initialized) {
			if(WhiteToPlay) {
				playerWhite.justPlayed();
			} else {
				playerBlack.justPlayed();
			}
		}
		WhiteToPlay = !WhiteToPlay;
		if(initialized) {
			if(WhiteToPlay) {
				playerWhite.ToPlay();
				playerBlack.OtherToPlay();
			} else {
				playerBlack.ToPlay();
				playerWhite.OtherToPlay();
			}
			if(mode2players == Mode2Players.J1_Vs_J2) {
				addonRotation += addonRotationBase * (WhiteToPlay ? 1 : -1);
				startAnim = Time.time;
				rotated = 0;
			}
			checkState();
			highlightEnd();
		}
	}

	State state = State.None;

	int number_of(Piece.Color c) {
		int n = 0;
		foreach(var k in li) {
			if(k.color_ == c) {
				++n;
			}
		}
		return n;
	}

	/// <summary>
	/// Draw rules: both counters over 25; or over 16 when one side has one piece and the other has
	/// at most three; or over 3 when each side has one piece. If the side to move has no move,
	/// CheckMate replaces any draw.
	/// </summary>
	public void checkState() {
		state = State.None;
		if(lastPriseCount > 25 && lastPawnMove > 25) {
			state = State.Pat;
		}
		if(lastPriseCount > 16 && lastPawnMove > 16) {
			if((number_of(Piece.Color.White) == 1 && number_of(Piece.Color.Black) <= 3) || (number_of(Piece.Color.White) <= 3 && number_of(Piece.Color.Black) == 1)) {
				state = State.Pat;
			}
		}
		if(lastPriseCount > 3 && lastPawnMove > 3 && number_of(Piece.Color.White) == 1 && number_of(Piece.Color.Black) == 1) {
			state = State.Pat;
		}
		if(noMove()) {
			state = State.CheckMate;
		}
		if(state == State.CheckMate) {
			endGame();
		} else if(state == State.Pat) {
			endGame();
		}
	}

	public void timeOver() {
		state = State.TimeOver;
		endGame();
	}

	/// <summary>
	/// Runs only once per game. It clears the stored game so that it is not resumed, counts the
	/// finished game, reports the result and shows the panel. The side to move is treated as the
	/// loser. When that side is human against the AI, the lost panel is shown.
	/// </summary>
	public void endGame() {
		if(endGameCalled) {
			return;
		} else {
			endGameCalled = true;
		}
		PlayerPrefs.SetInt("last_game", 0);
		PlayerPrefs.Save();

		// Counts every finished game, whatever the result. The achievements below trigger at
		// exactly 10, 50, 100, 200 and 1000.
		int n = 1 + PlayerPrefs.GetInt("NGameDone");

		if(PluginScript.Instance != null) {
			if(AIPlayBlack) {
				Common.track("/CountEndGame/AiPlayBlack/difficulty_" + difficulty + "/NGamesDone_" + n);
			}
			if(AIPlayWhite) {
				Common.track("/CountEndGame/AiPlayWhite/difficulty_" + difficulty + "/NGamesDone_" + n);
			}
		}
		if(PluginScript.Instance != null) {
			Common.submitScore("com.renrivan.game.Checkers2.TotalScore", n);
		}
		PlayerPrefs.SetInt("NGameDone", n);
		if(n == 10) {
			Common.achievement("com.renrivan.game.Checkers2.GameWin10");
		}
		if(n == 50) {
			Common.achievement("com.renrivan.game.Checkers2.GameWin50");
		}
		if(n == 100) {
			Common.achievement("com.renrivan.game.Checkers2.GameWin100");
		}
		if(n == 200) {
			Common.achievement("com.renrivan.game.Checkers2.GameWin200");
		}
		if(n == 1000) {
			Common.achievement("com.renrivan.game.Checkers2.GameWin1000");
		}

		Piece.touch_enabled = false;
		ui.undoButton.SetActive(false);
		ui.settingsButton.gameObject.SetActive(false);
		ui.statsButton.SetActive(true);
		ui.homeButton.gameObject.SetActive(true);
		
		if(state == State.Pat) {
			ui.nullJob.gameObject.SetActive(true);
			ui.nullJob.sound1.SetActive(true);
			if(AIPlayBlack || AIPlayWhite) {
				ui.nullJob.difficulty.SetActive(true);
				ui.nullJob.button.SetActive(false);
			} else {
				ui.nullJob.difficulty.SetActive(false);
				ui.nullJob.button.SetActive(true);
				ui.nullJob.points.enabled = false;
			}
			if(AIPlayBlack || AIPlayWhite) {
				StatPart.draw();
			}
			if(AIPlayBlack) {
				Common.achievement("com.renrivan.game.Checkers2.AiPlayBlack_" + difficulty + "_Pat");
				Common.track("/EndGame/AiPlayBlack/difficulty_" + difficulty + "/Pat" + serparams());
			} else if(AIPlayWhite) {
				Common.achievement("com.renrivan.game.Checkers2.AiPlayWhite_" + difficulty + "_Pat");
				Common.track("/EndGame/AiPlayWhite/difficulty_" + difficulty + "/Pat" + serparams());
			} else {
				Common.achievement("com.renrivan.game.Checkers2.PatTwoPlayers");
				Common.track("/EndGame/twoplayers/Pat" + serparams());
			}
		} else if((WhiteToPlay && AIPlayBlack) || (!WhiteToPlay && AIPlayWhite)) {
			if(AIPlayBlack) {
				Common.track("/EndGame/AiPlayBlack/difficulty_" + difficulty + "/Lost" + serparams());
			} else if(AIPlayWhite) {
				Common.track("/EndGame/AiPlayWhite/difficulty_" + difficulty + "/Lost" + serparams());
			}
			ui.badJob.gameObject.SetActive(true);
			if(state == State.TimeOver) {
				ui.badJob.title.text = TextManager.translate["Time Over !"];
				ui.badJob.sound2.SetActive(true);
			} else {
				ui.badJob.title.text = TextManager.translate["Lost !"];
				ui.badJob.sound1.SetActive(true);
			}
		} else {
			ui.goodJob.gameObject.SetActive(true);
			if(AIPlayBlack || AIPlayWhite) {
				ui.goodJob.difficulty.SetActive(true);
				ui.goodJob.button.SetActive(false);
			} else {
				ui.goodJob.difficulty.SetActive(false);
				ui.goodJob.button.SetActive(true);
			}
			if(AIPlayBlack || AIPlayWhite) {
				StatPart.won(this);
				ui.goodJob.sound1.SetActive(true);
				if(AIPlayBlack) {
					Common.achievement("com.renrivan.game.Checkers2.AiPlayBlack_" + difficulty + "_Won");
					Common.track("/EndGame/AiPlayBlack/difficulty_" + difficulty + "/Won" + serparams());
				} else if(AIPlayWhite) {
					Common.achievement("com.renrivan.game.Checkers2.AiPlayWhite_" + difficulty + "_Won");
					Common.track("/EndGame/AiPlayWhite/difficulty_" + difficulty + "/Won" + serparams());
				}
			} else if(!WhiteToPlay) {
				ui.goodJob.points.enabled = false;
				Common.track("/EndGame/twoplayers/white_wins" + serparams());
				if(state == State.TimeOver) {
					ui.goodJob.sound2.SetActive(true);
					ui.goodJob.title.text = TextManager.translate["Whites Wins !\n(Time Over)"];
				} else {
					ui.goodJob.sound1.SetActive(true);
					ui.goodJob.title.text = TextManager.translate["Whites Wins !"];
				}
			} else {
				ui.goodJob.points.enabled = false;
				Common.track("/EndGame/twoplayers/blacks_wins" + serparams());
				if(state == State.TimeOver) {
					ui.goodJob.sound2.SetActive(true);
					ui.goodJob.title.text = TextManager.translate["Blacks Wins !\n(Time Over)"];
				} else {
					ui.goodJob.sound1.SetActive(true);
					ui.goodJob.title.text = TextManager.translate["Blacks Wins !"];
				}
			}
		}
		player1.ended();
		player2.ended();
	}

	/// <summary>
	/// All pieces of the side to move add to one list, and the method returns at the first piece
	/// that leaves the list non-empty.
	/// </summary>
	public bool noMove() {
		List<Move> moves = new List<Move>();
		for(int i = 0; i < li.Count; i++) {
			Piece p = li[i];
			if((p.color == Piece.Color.White) == WhiteToPlay) {
				p.allMoves(moves);
				if(moves.Count != 0) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Only marks the piece as taken. It stays on the board until capture2 removes it.
	/// </summary>
	public void capture(Piece p) {
		p.en_rafle = true;
	}

	/// <summary>
	/// Removes a captured piece from li and hides it, then creates an icon in the stack of the side
	/// to move. The icon's scale comes from two points, the piece and the piece shifted by its own
	/// scale, projected from the main camera to the UI camera. Their difference in stack space
	/// gives the on-screen size, and Abs drops any sign from the mirrored board.
	/// </summary>
	public void capture2(Piece p) {
		p.ui.enabled = false;
		p.shadow.enabled = false;
		p.enabled = false;
		p.en_rafle = false;
		var player = WhiteToPlay ? playerWhite : playerBlack;
		li.Remove(p);
		var g = Instantiate(captureePrefab) as GameObject;
		Vector3 pos = UICamera.GetComponent<Camera>().ScreenToWorldPoint(mainCamera.GetComponent<Camera>().WorldToScreenPoint(p.transform.position));
		p.transform.localPosition += p.transform.localScale;
		g.transform.parent = player.stack.transform;
		g.transform.position = UICamera.GetComponent<Camera>().ScreenToWorldPoint(mainCamera.GetComponent<Camera>().WorldToScreenPoint(p.transform.position));
		Vector3 np = g.transform.localPosition;
		g.transform.position = pos;
		g.transform.localScale = np - g.transform.localPosition;
		UISprite spr = g.GetComponent<UISprite>();
		spr.enabled = false;
		spr.spriteName = p.ui.spriteName;
		p.transform.parent = null;
		p.transform.localScale = Vector3.zero;
		p.gameObject.SetActive(false);
		spr.enabled = true;
		player.place(g.GetComponent<PieceCapturee>());
		g.transform.localScale = new Vector3(System.Math.Abs(g.transform.localScale.x), System.Math.Abs(g.transform.localScale.y), g.transform.localScale.z);
	}

	/// <summary>
	/// Builds a bitmask of the playable squares that hold a piece of the given colour and rank. n
	/// starts at the count of playable squares (18 for size 6) and drops by one per square, so the
	/// first square visited, dataBoard[size-1][size-1], gets bit 17 and the last gets bit 0. Pieces
	/// marked en_rafle are left out.
	/// </summary>
	public ulong get_long(Piece.Color color, bool is_dame) {
		int n = size * size / 2;
		ulong l = 0;
		for(int i = 0; i < size; ++i) {
			for(int j = i % 2; j < size; j += 2) {
				--n;
				if(dataBoard[size - 1 - j][size - 1 - i] != null) {
					if(!dataBoard[size - 1 - j][size - 1 - i].en_rafle) {
						if(color == dataBoard[size - 1 - j][size - 1 - i].color && (dataBoard[size - 1 - j][size - 1 - i].kind == Piece.Kind.Reine) == is_dame) {
							l |= (1ul << (n % 64));
						}
					}
				}
			}
		}
		return l;
	}

	/// <summary>
	/// Uses the same square order and bit numbering as the overload above, but selects pieces by
	/// their en_rafle flag.
	/// </summary>
	public ulong get_long(bool en_rafle) {
		int n = size * size / 2;
		ulong l = 0;
		for(int i = 0; i < size; ++i) {
			for(int j = i % 2; j < size; j += 2) {
				--n;
				if(dataBoard[size - 1 - j][size - 1 - i] != null) {
					if(dataBoard[size - 1 - j][size - 1 - i].en_rafle == en_rafle) {
						l |= (1ul << (n % 64));
					}
				}
			}
		}
		return l;
	}

	bool endGameCalled = false;

	/// <summary>
	/// Does nothing before initialized is set; Update starts the search later.
	/// </summary>
	private void AIPlay() {
		if(!initialized) {
			return;
		}
		aiInPlay = true;
		thread = new AIThread(this);
	}

	AIThread thread;
	/// <summary>
	/// True from the start of a search until apply has played a move successfully.
	/// </summary>
	static bool aiInPlay = false;

	/// <summary>
	/// Finds a move off the main thread and sets ready. Update then calls apply on the main thread,
	/// which plays the move.
	/// </summary>
	class AIThread {
		public CheckersRules rules;
		static bool initialized = false;
		public bool ready = false;
		private int moveCode = 0;
		Move randomMove = null;
		public Thread thread;

		public AIThread(CheckersRules rules) {
			this.rules = rules;
			thread = new Thread(this.run);
			thread.Priority = System.Threading.ThreadPriority.Highest;
			Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;
			thread.Start();
			// The calling thread sleeps 100 ms after starting the search.
			Thread.Sleep(100);
		}

		/// <summary>
		/// Shared by all searches: a new run waits in 100 ms steps while another search holds it.
		/// </summary>
		static bool inCompute = false;

		void run() {
			while(inCompute) {
				Thread.Sleep(100);
			}
			inCompute = true;
			// On these mobile platforms, the move comes from ai.getMove on bitmasks. On other
			// platforms, a random legal move is picked after 500 ms.
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) {
				if(!initialized) {
					initialized = true;
				}
				ulong white = rules.get_long(Piece.Color.White, false);
				ulong whiteQ = rules.get_long(Piece.Color.White, true);

				ulong black = rules.get_long(Piece.Color.Black, false);
				ulong blackQ = rules.get_long(Piece.Color.Black, true);

				ulong enRafle = rules.get_long(true);
				// A piece that must keep capturing passes its square; otherwise -1,-1 is passed.
				if(Piece.mustFrom != null) {
					moveCode = ai.getMove(white, black, whiteQ, blackQ, enRafle, Piece.mustFrom.caseX, Piece.mustFrom.caseY, 0);
				} else {
					moveCode = ai.getMove(white, black, whiteQ, blackQ, enRafle, -1, -1, 0);
				}
				inCompute = false;
				ready = true;
			} else {
				Thread.Sleep(500);
				randMove();
			}
		}

		/// <summary>
		/// Collects every move of the side to move and picks one with Next() % Count. With no
		/// moves, it sets ready and leaves randomMove null.
		/// </summary>
		void randMove() {
			System.Random ran = new System.Random();
			List<Move> l = new List<Move>();
			for(int j = 0; j < rules.li.Count; j++) {
				Piece p = rules.li[j];
				if((p.color == Piece.Color.White) == rules.WhiteToPlay) {
					p.allMoves(l);
				}
			}
			Debug.Log("on a " + l.Count + " mouvements");
			if(l.Count == 0) {
				inCompute = false;
				ready = true;
				return;
			}
			int index = ran.Next() % l.Count;
			randomMove = l[index];
			inCompute = false;
			ready = true;
		}

		/// <summary>
		/// Turns a column index among playable squares into a board x by adding the row parity. For
		/// example, x0 = 2 with y0 = 3 gives x = 5, y = 3, matching the squares Start uses.
		/// </summary>
		void convert(int x0, int y0, out int x, out int y) {
			x = x0 * 2 + (y0 % 2);
			y = y0;
		}

		public void apply() {
			if(randomMove != null) {
				rules.dataBoard[randomMove.fromX][randomMove.fromY].tryMove(randomMove.toX, randomMove.toY);
			} else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) {
				int fromx;
				int fromy;
				int tox;
				int toy;
				// Decimal digits of moveCode: the units and tens give the source column index and
				// row, and the hundreds and thousands give the destination. For example, 3152 goes
				// from (5,5) to (3,3).
				convert((moveCode % 10), (moveCode / 10) % 10, out fromx, out fromy);
				convert((moveCode / 100) % 10, (moveCode / 1000) % 10, out tox, out toy);
				// An out-of-range source, an empty source square or a refused move falls back to a
				// random legal move, which sets randomMove. The next Update then applies that move,
				// because the thread is kept while aiInPlay is still true.
				if(fromx < 0 || fromx >= rules.dataBoard.Length || fromy < 0 || fromy >= rules.dataBoard[fromx].Length || rules.dataBoard[fromx][fromy] == null || rules.dataBoard[fromx][fromy].tryMove(tox, toy) == false) {
					randMove();
					return;
				}
			}
			// Once a move is played, checkState runs and aiInPlay is cleared, which lets Update
			// start the next search.
			rules.checkState();
			aiInPlay = false;
			rules.thread = null;
		}
	}
}
