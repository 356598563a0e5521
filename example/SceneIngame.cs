/*
 * Builds the game scene in code: UI cameras at fixed depths, a board root scaled so one unit is
 * one pixel, the prefabs for pieces, captured pieces and squares, and then CheckersRules, which
 * receives nearly every object made here through its own fields and a UIObjects instance. Most
 * buttons and selectors are aimed at the rules object (held in r) and name a method or preference
 * as a string. The settings, replay, leave and rate layers start inactive, each with its own
 * camera. Player, Result, QuitDialog and Replay build the repeated parts, and Home also uses
 * QuitDialog.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example {

	public static partial class Scenes {
		/// <summary>
		/// The game: the board that turns with the pieces and squares on it, the players' panels,
		/// the buttons, the result panels, the settings, the replay and the dialogs.
		/// </summary>
		static void Ingame() {
			Kit.prefabs = null;
			UIRoot root = Kit.UIRoot("UI Root");
			Transform ui = root.transform;
			// Camera depths: Main Camera 0, then UI 1, settings 2, replay 3, leave dialog 4 and
			// rate 5, so each later dialog draws over the ones below it.
			UICamera uiCamera = Kit.Camera("UI Camera", ui, Kit.UI, 1);
			UICamera settingsCamera = Kit.Camera("Settings Camera", ui, Kit.Settings, 2);
			UICamera replayCamera = Kit.Camera("Replay Camera", ui, Kit.Replay, 3);
			UICamera rateCamera = Kit.Camera("Rate Camera", ui, Kit.Rate, 5);

			// The board's camera shows the band between the players' panels, 940 pixels high
			// once the game has set its rectangle: one unit of the board root is one pixel.
			GameObject boardRoot = Kit.Root("Board Root", Kit.Board);
			// Scaling by 2/940 turns the 940-pixel band into 2 units, the full height of an
			// orthographic camera of size 1.
			boardRoot.transform.localScale = Vector3.one * (2f / 940);
			UICamera mainCamera = Kit.Camera("Main Camera", boardRoot.transform, Kit.Board, 0);
			GameObject turn = Kit.Obj("Board Turn", boardRoot.transform);
			GameObject boardObject = Kit.Obj("Board", turn.transform);
			boardObject.transform.localPosition = new Vector3(0, 0, 1);
			// At 700 units the board is 700 pixels square, which leaves 120 of the 940 above it
			// and 120 below; its 1 by 1 collider scales with it and covers the board.
			boardObject.transform.localScale = new Vector3(700, 700, 1);
			UITexture board = boardObject.AddComponent<UITexture>();
			Texture wood = new Texture { name = "Wood", width = 1024, height = 1024 };
			board.mainTexture = wood;
			boardObject.AddComponent<BoardScript>().piecesCamera = mainCamera;
			Kit.Collider(boardObject, 1, 1);
			GameObject rulesObject = Kit.Obj("Rules", turn.transform);
			CheckersRules rules = rulesObject.AddComponent<CheckersRules>();
			GameObject squares = Kit.Obj("Squares", turn.transform);
			// r is another name for the rules object, the object most buttons below are aimed at.
			GameObject r = rulesObject;

			UIAtlas pieces = Kit.Prefab("Pieces", Kit.Board).AddComponent<UIAtlas>();
			UIAtlas classic = Kit.Prefab("Classic", Kit.Board).AddComponent<UIAtlas>();
			UIAtlas wooden = Kit.Prefab("Wooden", Kit.Board).AddComponent<UIAtlas>();
			// Piece sprites use the Pieces atlas, whose replacement starts as Classic; the
			// OnChangePieces selector offers the Classic and Wooden objects.
			pieces.replacement = classic;

			GameObject piece = Kit.Prefab("Piece", Kit.Board);
			Piece p = piece.AddComponent<Piece>();
			p.collider = Kit.Collider(piece, 1, 1);
			p.shadow = Kit.Sprite("shadow", piece.transform, 0, 0, "Shadow");
			p.ui = Kit.Sprite("piece", piece.transform, 0, 0, "Pawn_W01");
			p.ui.atlas = pieces;

			// The captured-piece prefab lives in the UI layer, apart from the board pieces, but
			// uses the same Pieces atlas.
			GameObject capturee = Kit.Prefab("Captured", Kit.UI);
			capturee.AddComponent<UISprite>().atlas = pieces;
			capturee.AddComponent<PieceCapturee>();

			GameObject square = Kit.Prefab("Square", Kit.Board);
			square.AddComponent<UISprite>().spriteName = "Mark_Move";
			square.AddComponent<grille>();

			rules.sounds = new Sounds();
			GameObject sounds = Kit.Obj("Sounds", ui);
			rules.sounds.move = Kit.Sound("move", sounds.transform);
			rules.sounds.pris = Kit.Sound("capture", sounds.transform);
			rules.sounds.dame = Kit.Sound("crown", sounds.transform);
			rules.mainCamera = mainCamera;
			rules.UICamera = uiCamera;
			rules.piecePrefab = piece;
			rules.board = board;
			rules.li = new List<Piece>();
			rules.cases = new List<GameObject>();
			rules.colliders = squares;
			rules.colliderPrefab = square;
			rules.PiecesPack = pieces;
			rules.captureePrefab = capturee;
			// White's panel stands at y 560 and Black's at -560.
			rules.player1 = Player("White", ui, 560, rules, true);
			rules.player2 = Player("Black", ui, -560, rules, false);

			UIObjects o = new UIObjects();
			rules.ui = o;
			// Bottom at y -470 matches the lower edge of the 940 band and Black's bound, -560 +
			// 90.
			o.bottom_point_ref = Kit.Obj("Bottom", ui, 0, -470);
			o.boundBottomUICamera = uiCamera;
			// The banner takes the bottom of the screen: the board starts above it.
			GameObject screen = Kit.Obj("Game Screen", ui);
			AdsSize ads = screen.AddComponent<AdsSize>();
			ads.audessus = o.bottom_point_ref;
			ads.camera = uiCamera;
			ads.clipCamera = mainCamera;
			screen.AddComponent<inGameZalriviaAndAds>();
			// The action bar stands at y -430 with buttons 180 apart. Home shares 90,-430 with the
			// menu button and starts inactive, and so does the stats button.
			o.undoButton = Kit.Button("OnClickBackIngame", ui, -270, -430, r, "OnClickBackIngame");
			o.saveButton = Kit.Button("OnSaveGame", ui, -90, -430, r, "OnSaveGame");
			o.settingsButton = Kit.Button("OnClickMenu", ui, 90, -430, r, "OnClickMenu");
			o.homeButton = Kit.Button("onGotoHome", ui, 90, -430, r, "onGotoHome");
			o.homeButton.SetActive(false);
			o.statsButton = Kit.Button("onGotoStats", ui, 270, -430, r, "onGotoStats");
			o.statsButton.SetActive(false);
			o.SavedMessageBG = Kit.Obj("Saved", ui, 0, -480).AddComponent<UISlicedSprite>();
			o.SavedMessage = o.SavedMessageBG.gameObject;
			Kit.Label("SavedMessage", o.SavedMessage.transform, 0, 0, "Game saved");
			// Each result panel has its own eloManager, and only the label for its own result
			// (won, lost or draw) is set on it.
			o.goodJob = Result("goodJob", ui, r, "Won !");
			o.goodJob.GetComponent<eloManager>().wonLabel = o.goodJob.points;
			o.badJob = Result("badJob", ui, r, "Lost !");
			o.badJob.GetComponent<eloManager>().lostLabel = o.badJob.points;
			o.nullJob = Result("nullJob", ui, r, "Draw !");
			o.nullJob.GetComponent<eloManager>().drawLabel = o.nullJob.points;

			// Settings: its panel slides in from the left; it opens from the menu button.
			o.settings = Kit.Layer("Settings", ui, Kit.Settings);
			o.settings.SetActive(false);
			o.settingsScript = o.settings.AddComponent<SettingsScript>();
			o.settingsScript.mycam = settingsCamera;
			GameObject panel = Kit.Obj("Settings Panel", o.settings.transform);
			panel.AddComponent<UIPanel>();
			o.settingsScript.tween = panel.AddComponent<TweenPosition>();
			o.settingsScript.tween.enabled = false;
			o.settings.AddComponent<AdsHider>().adsIndex = 0;
			Transform s = panel.transform;
			Kit.Button("onShowReplay", s, 0, 520, r, "onShowReplay");
			// Legal moves start unchecked and the timer and sound start checked; the panel's
			// controls run from y 520 down to -330.
			Kit.Checkbox("OnShowLegalMoves", s, 0, 440, r, "showLegalMoves", false);
			Kit.Checkbox("OnShowTimer", s, 0, 370, r, "showTimer", true);
			Kit.Checkbox("OnSound", s, 0, 300, r, "OnSound", true);
			o.selectorMode = Kit.Selector("OnChangeMode", s, 200, r, "mode2players", Kit.Entry("Mode_Turn", "1"), Kit.Entry("Mode_Face", "0"));
			o.settingsScript.display_mode = o.selectorMode.gameObject;
			Kit.Selector("onChangeDifficulty", s, 100, r, "difficulty", Kit.Entry("Easy", "0"), Kit.Entry("Medium", "1"), Kit.Entry("Hard", "2"), Kit.Entry("Master", "3"));
			Kit.Button("OnPlayNewDifficulty", s, 0, 30, r, "OnPlayNewDifficulty");
			// The Wood entry is the texture the board starts with; Marble is a new texture of the
			// same 1024 size.
			Kit.Selector("OnChangeDamier", s, -60, r, "damier", Kit.Entry("Wood", wood), Kit.Entry("Marble", new Texture { name = "Marble", width = 1024, height = 1024 }));
			Kit.Selector("OnChangePieces", s, -150, r, "pieces", Kit.Entry("Classic", classic.gameObject), Kit.Entry("Wooden", wooden.gameObject));
			Kit.Button("onGotoHome", s, 0, -250, r, "onGotoHome");
			Kit.Button("OnClickBackUI", s, 0, -330, r, "OnClickBackUI");

			o.replayObject = Replay(ui, replayCamera, r, piece);

			// The leave dialog is built with quit false, on the dialog layer at depth 4, and only
			// its object is kept.
			o.backConfirm = QuitDialog("Leave Dialog", ui, Kit.Dialog, 4, false, "LeaveTitle", "Leave the game?").gameObject;

			GameObject rate = Kit.Layer("Rate Dialog", ui, Kit.Rate);
			rate.SetActive(false);
			o.rate = rate.AddComponent<dialogRate>();
			rate.AddComponent<AdsHider>();
			o.rate.mycam = rateCamera;
			Kit.Label("RateTitle", rate.transform, 0, 100, "Do you like this game? Rate it!");
			Kit.Button("rate", rate.transform, -100, 0, rate, "rate");
			Kit.Button("hide", rate.transform, 100, 0, rate, "hide");
		}

		/// <summary>The leave or quit dialog: its own camera, a banner while it is open, and its two buttons.</summary>
		static dialogQuit QuitDialog(string name, Transform ui, int layer, float depth, bool quit, string label, string title) {
			// The dialog starts inactive, and both of its buttons are aimed at the dialog object
			// itself.
			GameObject g = Kit.Layer(name, ui, layer);
			g.SetActive(false);
			dialogQuit d = g.AddComponent<dialogQuit>();
			d.quit = quit;
			d.mycam = Kit.Camera(name + " Camera", ui, layer, depth);
			AdsShower banner = g.AddComponent<AdsShower>();
			banner.adsIndex = 1;
			banner.showAtExitIndex = 0;
			Kit.Label(label, g.transform, 0, 100, title);
			Kit.Button("onHome", g.transform, -100, 0, g, "onHome");
			Kit.Button("onCancel", g.transform, 100, 0, g, "onCancel");
			return d;
		}

		static PlayerScript Player(string name, Transform ui, float y, CheckersRules rules, bool white) {
			GameObject g = Kit.Obj(name + " Player", ui, 0, y);
			PlayerScript p = g.AddComponent<PlayerScript>();
			p.rules = rules;
			p.white = white;
			p.name = Kit.Label(name + "Name", g.transform, -200, 40, "");
			p.label = Kit.Label(name + "Clock", g.transform, 200, 40, "");
			p.bg = Kit.Sprite(name + "Bg", g.transform, 0, 0, "Bg");
			p.sprite = Kit.Sprite(name + "Piece", g.transform, -300, 40, white ? "Pawn_W01" : "Pawn_B01");
			p.stack = Kit.Obj(name + "Tray", g.transform, 100, 0);
			// The bound sits 90 toward the board: 560 - 90 = 470 for White and -560 + 90 = -470
			// for Black, the two edges of the 940 band.
			p.bound = Kit.Obj(name + "Bound", g.transform, 0, white ? -90 : 90);
			return p;
		}

		/// <summary>A result panel: its title, the rating, the sounds, play again for two players and a new level against the computer.</summary>
		static GoodJobScript Result(string name, Transform ui, GameObject rules, string title) {
			GameObject g = Kit.Obj(name, ui);
			GoodJobScript j = g.AddComponent<GoodJobScript>();
			j.title = Kit.Label(name + ".title", g.transform, 0, 150, title);
			j.points = Kit.Label(name + ".points", g.transform, 0, 80, "");
			// Each sound is an inactive object with its own AudioSource.
			j.sound1 = Kit.Obj(name + ".sound1", g.transform);
			j.sound1.AddComponent<AudioSource>();
			j.sound1.SetActive(false);
			j.sound2 = Kit.Obj(name + ".sound2", g.transform);
			j.sound2.AddComponent<AudioSource>();
			j.sound2.SetActive(false);
			j.button = Kit.Button("OnNewGame", g.transform, 0, -50, rules, "OnNewGame");
			g.AddComponent<eloManager>();
			// The difficulty selector and its play button sit under a separate child object, both
			// aimed at the rules object like the new game button.
			j.difficulty = Kit.Obj(name + ".difficulty", g.transform);
			Kit.Selector("onChangeDifficulty", j.difficulty.transform, -50, rules, "difficulty", Kit.Entry("Easy", "0"), Kit.Entry("Medium", "1"), Kit.Entry("Hard", "2"), Kit.Entry("Master", "3"));
			Kit.Button("OnPlayNewDifficulty", j.difficulty.transform, 0, -130, rules, "OnPlayNewDifficulty");
			return j;
		}

		/// <summary>The replay: a small board and the moves in pairs, with first, previous, next, last and close.</summary>
		static movsListScript Replay(Transform ui, UICamera camera, GameObject rules, GameObject piece) {
			GameObject g = Kit.Layer("Replay", ui, Kit.Replay);
			g.SetActive(false);
			movsListScript m = g.AddComponent<movsListScript>();
			g.AddComponent<AdsHider>();
			m.camera = camera;
			GameObject panel = Kit.Obj("Replay Panel", g.transform);
			m.gameObjectTween = panel;
			m.bg = Kit.Sprite("Replay Bg", panel.transform, 0, 0, "Bg");
			m.board = Kit.Obj("Replay Board", panel.transform, 0, 300).AddComponent<UITexture>();
			m.board.transform.localScale = new Vector3(400, 400, 1);
			// The pieces container stands at 0,300, the same place as the 400-unit board, so it
			// lies over the small board.
			m.pannelPieces = Kit.Obj("Replay Pieces", panel.transform, 0, 300);
			m.piecePrefab = piece;
			m.movesContainer = Kit.Obj("Moves", panel.transform, 0, 0);
			m.spriteSelected = Kit.Obj("Selected", m.movesContainer.transform).AddComponent<UISlicedSprite>();
			m.anchorSelected = m.spriteSelected.gameObject.AddComponent<UIAnchor>();

			// The row prefab sits in the replay layer and is kept as movesModel; it holds a
			// counter and two sprite and label pairs, and each label gets a TextScale.
			GameObject row = Kit.Prefab("Move Row", Kit.Replay);
			row.AddComponent<UIAnchor>();
			MovePresentationScript p = row.AddComponent<MovePresentationScript>();
			p.counter = Kit.Label("counter", row.transform, -200, 0, "");
			p.s1 = Kit.Sprite("s1", row.transform, -120, 0, null);
			p.lbl1 = Kit.Label("lbl1", row.transform, -60, 0, "");
			p.lbl1.gameObject.AddComponent<TextScale>();
			p.s2 = Kit.Sprite("s2", row.transform, 60, 0, null);
			p.lbl2 = Kit.Label("lbl2", row.transform, 120, 0, "");
			p.lbl2.gameObject.AddComponent<TextScale>();
			m.movesModel = row;

			// The first, previous, next and last buttons are aimed at the replay object, 160 apart
			// at y -480; close is aimed at the rules object.
			Kit.Button("onFst", panel.transform, -240, -480, g, "onFst");
			Kit.Button("onPrev", panel.transform, -80, -480, g, "onPrev");
			Kit.Button("onNext", panel.transform, 80, -480, g, "onNext");
			Kit.Button("onLst", panel.transform, 240, -480, g, "onLst");
			Kit.Button("onHideReplay", panel.transform, 0, -560, rules, "onHideReplay");
			return m;
		}
	}
}
