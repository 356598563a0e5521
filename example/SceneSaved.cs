/*
 * Builds two more scenes, the saved-games list and the statistics, each of which clears
 * Kit.prefabs and makes its own UI root first. LoadingScript runs the list and receives its
 * cameras, scroll parts, action bar, delete dialog and an entry prefab whose ReplayScript draws a
 * small board. StatsScript runs the statistics, with seven day bars, an eloManager and a reset
 * dialog.
 */
using UnityEngine;

namespace Example {

	public static partial class Scenes {
		/// <summary>
		/// The saved games of one mode: an entry per game with its small board, date and level, a bar
		/// to load or delete the selected one, and the delete confirmation.
		/// </summary>
		static void SavedGames() {
			Kit.prefabs = null;
			UIRoot root = Kit.UIRoot("UI Root");
			Transform ui = root.transform;
			GameObject list = Kit.Layer("Saved Games", ui, Kit.UI);
			LoadingScript l = list.AddComponent<LoadingScript>();
			l.thisCam = Kit.Camera("List Camera", ui, Kit.UI, 0);
			// The list and the load-game camera are the same depth-0 camera; the delete dialog's
			// camera sits on the dialog layer at depth 1.
			l.cameraLoadGame = l.thisCam;
			l.delCam = Kit.Camera("Delete Camera", ui, Kit.Dialog, 1);
			l.loadGameParent = Kit.Obj("Entries", list.transform, 0, 400);
			l.loadGameParent.AddComponent<UIPanel>();
			l.dragPannel = l.loadGameParent.AddComponent<UIDraggablePanel>();
			l.scrollBar = Kit.Obj("ScrollBar", list.transform, 340, 0).AddComponent<UIScrollBar>();
			Kit.Button("gotoHome", list.transform, 0, -580, list, "gotoHome");
			l.barre = Kit.Obj("Bar", list.transform, 0, -480);
			l.barre.SetActive(false);
			Kit.Button("OnLoadGame", l.barre.transform, -100, 0, list, "OnLoadGame");
			Kit.Button("OnErase", l.barre.transform, 100, 0, list, "OnErase");
			l.delgame = Kit.Layer("Delete Dialog", ui, Kit.Dialog);
			Kit.Label("DeleteTitle", l.delgame.transform, 0, 100, "Delete this game?");
			Kit.Button("OnDelete", l.delgame.transform, -100, 0, list, "OnDelete");
			Kit.Button("OnCancelDelete", l.delgame.transform, 100, 0, list, "OnCancelDelete");

			GameObject piece = Kit.Prefab("Saved Piece", Kit.UI);
			// Saved pieces use their own UI-layer Pieces atlas, not the board atlas of Ingame.
			piece.AddComponent<UISprite>().atlas = Kit.Prefab("Pieces", Kit.UI).AddComponent<UIAtlas>();
			// The entries are placed by the list, so their anchors start off.
			GameObject entry = Kit.Prefab("selectMe", Kit.UI);
			entry.AddComponent<UIAnchor>().enabled = false;
			Kit.Collider(entry, 600, 140);
			UIButtonMessage select = entry.AddComponent<UIButtonMessage>();
			select.functionName = "selectMe";
			ReplayScript r = entry.AddComponent<ReplayScript>();
			r.background = Kit.Obj("Background", entry.transform);
			r.background.AddComponent<UISlicedSprite>();
			r.background.transform.localScale = new Vector3(600, 150, 1);
			r.date = Kit.Label("Date", entry.transform, 0, 20, "");
			r.difficulty = Kit.Label("Level", entry.transform, 0, -30, "");
			// The small board stands at x -220: a 120-unit texture with a pieces object inside it,
			// and its anchors start off like the entry's.
			r.board_go1 = Kit.Obj("Board", entry.transform, -220, 0);
			r.board_go1.AddComponent<UIAnchor>().enabled = false;
			r.ChessBoard = Kit.Obj("Texture", r.board_go1.transform).AddComponent<UITexture>();
			r.ChessBoard.transform.localScale = new Vector3(120, 120, 1);
			r.board_go2 = Kit.Obj("Pieces", r.board_go1.transform);
			r.board_go2.AddComponent<UIAnchor>().enabled = false;
			r.piecePrefab = piece;
			l.loadGameModele = entry;
		}

		/// <summary>The statistics per level: totals, seven daily bars, the rating, and reset.</summary>
		static void Stats() {
			Kit.prefabs = null;
			UIRoot root = Kit.UIRoot("UI Root");
			Transform ui = root.transform;
			GameObject g = Kit.Layer("Stats", ui, Kit.UI);
			StatsScript s = g.AddComponent<StatsScript>();
			Kit.Camera("Stats Camera", ui, Kit.UI, 0);
			s.totalContainer = Kit.Obj("Totals", g.transform, 0, 400);
			Transform t = s.totalContainer.transform;
			s.totalScoreWin = Kit.Label("Won", t, -200, 40, "");
			s.totalScoreDraw = Kit.Label("Drawn", t, 0, 40, "");
			s.totalScoreLost = Kit.Label("Lost", t, 200, 40, "");
			s.totalScoreWinPercent = Kit.Label("WonPercent", t, -200, 0, "");
			s.totalScoreDrawPercent = Kit.Label("DrawnPercent", t, 0, 0, "");
			s.totalScoreLostPercent = Kit.Label("LostPercent", t, 200, 0, "");
			for(int day = 0; day < 7; day++) {
				// Day d stands at x 240 - 80d, so day 0 is at 240 and day 6 at -240; each has a 60
				// by 400 background and three bars.
				StatPart p = Kit.Obj("Day" + day, g.transform, 240 - day * 80, 100).AddComponent<StatPart>();
				p.daysAgo = day;
				p.label = Kit.Label("Day" + day + ".name", p.transform, 0, -30, "");
				p.bg = Kit.Sprite("Day" + day + ".bg", p.transform, 0, 0, "Bg");
				p.bg.transform.localScale = new Vector3(60, 400, 1);
				p.box1 = Kit.Sprite("Day" + day + ".won", p.transform, 0, 0, "Bar");
				p.box2 = Kit.Sprite("Day" + day + ".drawn", p.transform, 0, 0, "Bar");
				p.box3 = Kit.Sprite("Day" + day + ".lost", p.transform, 0, 0, "Bar");
			}
			eloManager elo = Kit.Obj("Rating", g.transform, 0, -100).AddComponent<eloManager>();
			elo.currentLabel = Kit.Label("RatingPoints", elo.transform, 0, 0, "");
			elo.wonLabel = Kit.Label("RatingWin", elo.transform, -200, -50, "");
			elo.drawLabel = Kit.Label("RatingDraw", elo.transform, 0, -50, "");
			elo.lostLabel = Kit.Label("RatingLoss", elo.transform, 200, -50, "");
			// This level choice uses its own key, statsDifficulty, not the difficulty key of the
			// game screens.
			Kit.Choice("onChangeDifficulty", g.transform, -250, g, "statsDifficulty", "Easy", "0", "Medium", "1", "Hard", "2", "Master", "3");
			Kit.Button("onReset", g.transform, -100, -400, g, "onReset");
			Kit.Button("onBackButton", g.transform, 100, -400, g, "onBackButton");
			// The reset dialog is a child of the stats layer with no camera of its own, and it
			// starts inactive.
			s.delgame = Kit.Obj("Reset Dialog", g.transform, 0, -520);
			s.delgame.SetActive(false);
			Kit.Label("ResetTitle", s.delgame.transform, 0, 50, "Reset the statistics?");
			Kit.Button("OnDelete", s.delgame.transform, -100, 0, g, "OnDelete");
			Kit.Button("OnCancelDelete", s.delgame.transform, 100, 0, g, "OnCancelDelete");
		}
	}
}
