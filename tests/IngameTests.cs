/*
 * Plays whole games in the example's scene and checks the board text, the labels on screen, the
 * rules' fields and the stored preferences. Coordinates are column, then row from the bottom, and
 * white starts on the low rows, as G1's board shows. Options such as must_take and initialTime are
 * static, so tests set them before Start.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>The game's jobs G1 to G10, each played through the example's scene.</summary>
	public class IngameTests : Play {
		[Fact]
		public void G1_PiecesMoveByTapAndByDrag() {
			Start(8);
			Do("tap 2 2");
			Do("tap 3 3");
			Do("drag 5 5 4 4");
			// Rows lists the board from the top row, 7, down to row 0, each row from column 0.
			// White's man went from (2,2) to (3,3) and Black's from (5,5) to (4,4).
			Assert.Equal(Rows(
				". b . b . b . b",
				"b . b . b . b .",
				". b . b . . . b",
				". . . . b . . .",
				". . . w . . . .",
				"w . . . w . w .",
				". w . w . w . w",
				"w . w . w . w ."), Board());
			// White at (3,3) jumps Black's man at (4,4) and lands on (5,5), as row 5 on the screen
			// shows.
			Do("tap 3 3");
			Do("tap 5 5");
			Assert.Contains("5 . b . b . w . b\n4 . . . . . . . .", Host.Screen());
			Assert.Equal(1, rules.player1.nPieceCapturees);
		}

		[Fact]
		public void G2_TheComputerAnswersByItself() {
			Start(6, aiBlack: true);
			Assert.Contains("label BlackName: Easy", Host.Screen());
			// The computer answers within the same step, so White is to play again and one black
			// man has reached row 3.
			Do("tap 1 1");
			string s = Do("tap 0 2");
			Assert.Contains("white to play", s);
			Assert.Single(rules.li.FindAll(p => p.color == Piece.Color.Black && p.caseY == 3));
		}

		[Fact]
		public void G3_TakingTheLastPieceWins() {
			Start(6);
			// A white man at (1,2) and the last black man at (2,3): the jump to (3,4) takes
			// Black's last piece.
			Place(
				". . . . . .",
				". . . . . .",
				". . b . . .",
				". w . . . .",
				". . . . . .",
				". . . . . .");
			string s = Do("drag 1 2 3 4");
			Assert.Contains("label goodJob.title: Whites Wins !", s);
			Assert.Contains("onGotoStats", s);
			// A finished game counts in NGameDone and clears last_game, so home offers no game to
			// continue.
			Assert.Equal(1, PlayerPrefs.GetInt("NGameDone"));
			Assert.Equal(0, PlayerPrefs.GetInt("last_game"));
		}

		[Fact]
		public void G3_LosingToTheComputer() {
			// With must_take on, after White steps to (2,2), Black at (3,3) must jump to (1,1) and
			// takes White's last man.
			CheckersRules.must_take = true;
			Start(6, aiBlack: true);
			Place(
				". . . . . .",
				". . . . . .",
				". . . b . .",
				". . . . . .",
				". w . . . .",
				". . . . . .");
			string s = Do("drag 1 1 2 2");
			Assert.Contains("label badJob.title: Lost !", s);
			Assert.Contains("label badJob.points: -", s);
		}

		[Fact]
		public void G4_TheClockRunsOutOnItsOwnTurn() {
			// Black's clock runs after White's move, and 61 s of waiting passes its 60 s. The
			// asserted title holds a written backslash and n, not a line break.
			PlayerScript.initialTime = 60;
			Start(8);
			Do("drag 2 2 3 3");
			Assert.Contains("label WhiteClock: 01:0", Host.Screen());
			string s = Do("wait 61");
			Assert.Contains("label goodJob.title: Whites Wins !\\n(Time Over)", s);
		}

		[Fact]
		public void G5_UndoTakesBackTheMoveAndTheComputersReply() {
			Start(6, aiBlack: true);
			string first = Board();
			Do("drag 1 1 0 2");
			Assert.NotEqual(first, Board());
			// Undo takes back both White's move and the computer's answer, so the board and the
			// turn are as they were at the start.
			Do("click OnClickBackIngame");
			Assert.Equal(first, Board());
			Assert.True(rules.WhiteToPlay);
			// Left now, the game starts over.
			PlayerPrefs.Save();
			Engine.Reset();
			Start(6, aiBlack: true);
			Assert.Equal(first, Board());
		}

		[Fact]
		public void G6_TheMenuSetsTheOptions() {
			Start(8);
			// Opening the menu puts its option buttons on screen, and going back removes them.
			string s = Do("click OnClickMenu");
			Assert.Contains("OnShowLegalMoves", s);
			Do("click OnShowLegalMoves");
			Do("click OnSound");
			Do("click OnChangeDamier.OnRight");
			Do("click OnChangeMode.OnRight");
			Assert.True(rules.showLegalMoves);
			// The sound switch mutes by setting AudioListener.volume to 0.
			Assert.Equal(0, AudioListener.volume);
			Assert.Equal("Marble", rules.board.mainTexture.name);
			Assert.Equal(Mode2Players.J1_Vs_J2_SameDirection, rules.mode2players);
			s = Do("click OnClickBackUI");
			Assert.DoesNotContain("OnShowLegalMoves", s);
			// With legal moves shown, tapping White's man at (2,2) lights the square it can reach,
			// (3,3).
			Do("tap 2 2");
			Assert.True(rules.highlight[3][3].enabled);
		}

		[Fact]
		public void G7_SaveWritesTheGame() {
			Start(8);
			Do("drag 2 2 3 3");
			string s = Do("click OnSaveGame");
			// After saving, the save button leaves the button list until the next move brings it
			// back.
			Assert.Contains("label SavedMessage: Game saved", s);
			Assert.DoesNotContain("OnSaveGame", s.Substring(s.IndexOf("buttons:")));
			// The game is saved as number 0: a two-player game with one move and White's man at
			// [3][3].
			SavedGame g = new SavedGame(0);
			Assert.True(g.pvp);
			Assert.Single(g.moves);
			Assert.Equal(Piece.Color.White, g.piecesColors[3][3]);
			Assert.Contains("OnSaveGame", Do("drag 5 5 4 4"));
		}

		[Fact]
		public void G8_ALeftGameComesBack() {
			// initialTime is 120 when the game is left and 300 when play starts again at size 6.
			// The left game comes back with its own 8 x 8 board and its 120 s.
			PlayerScript.initialTime = 120;
			Start(8);
			Do("drag 2 2 3 3");
			Do("drag 5 5 4 4");
			string board = Board();
			PlayerPrefs.Save();
			Engine.Reset();
			PlayerScript.initialTime = 300;
			Start(6);
			Assert.Equal(board, Board());
			Assert.Equal(8, CheckersRules.size);
			Assert.Equal(120, PlayerScript.initialTime);
		}

		[Fact]
		public void ALoadedGameKeepsItsOwnRulesOverALeftGame() {
			Start(6);
			Do("wait 10");
			Do("drag 1 1 2 2");
			string board = Board();
			Do("click OnSaveGame");
			// Clearing last_game lets the next Start begin a fresh 8 x 8 game instead of bringing
			// this one back, as G8 shows a left game does.
			PlayerPrefs.SetInt("last_game", 0);
			Engine.Reset();
			Start(8);
			Do("drag 2 2 3 3");
			Do("drag 5 5 4 4");
			PlayerPrefs.Save();
			Engine.Reset();
			// A game chosen for loading is set before Start, and it wins over the 8 x 8 game left
			// just before.
			CheckersRules.savedGame = new SavedGame(0);
			Start(8);
			Assert.Equal(6, CheckersRules.size);
			Assert.Equal(board, Board());
			// White's clock as saved: 300 s, less the 10 s and the drag, plus the 5 s bonus.
			Assert.InRange(rules.player1.remaining, 290, 296);
		}

		[Fact]
		public void G9_TheReplayStepsThroughTheMoves() {
			Start(8);
			Do("drag 2 2 3 3");
			Do("drag 5 5 4 4");
			Do("drag 0 2 1 3");
			Do("click OnClickMenu");
			string s = Do("click onShowReplay");
			// A move is written as its column letter, a for 0, followed by the row number as it
			// stands, so the drag from (2,2) to (3,3) reads c2 d3. A white move and the black move
			// after it share one number.
			Assert.Contains("label move 1 c2 d3: c2 d3", s);
			Assert.Contains("label move 1 f5 e4: f5 e4", s);
			Assert.Contains("label move 2 a2 b3: a2 b3", s);
			Assert.Contains("buttons: onFst onPrev onNext onLst onHideReplay", s);
			movsListScript replay = rules.ui.replayObject;
			// First shows the position after the first move only, and last shows all three moves
			// made.
			Assert.Contains("replay 4 . . . . . . . .\nreplay 3 . . . w . . . .\nreplay 2 w . . . w . w .", Do("click onFst"));
			Assert.Contains("replay 4 . . . . b . . .\nreplay 3 . w . w . . . .\nreplay 2 . . . . w . w .", Do("click onLst"));
			Assert.Equal(UIWidget.Pivot.TopRight, replay.spriteSelected.pivot);
			Do("click onPrev");
			Assert.Equal(UIWidget.Pivot.TopLeft, replay.spriteSelected.pivot);
			s = Do("click onHideReplay");
			Assert.Contains("OnClickMenu", s);
			// Opened again after stepping to the last move, it starts over from the first.
			Do("drag 6 6 5 5");
			Do("click OnClickMenu");
			Do("click onShowReplay");
			Do("click onLst");
			Do("click onHideReplay");
			Do("click OnClickMenu");
			// Row 4 is empty and White's man stands on (3,3), so the reopened replay shows the
			// first move, not the last.
			Assert.Contains("replay 5 . b . b . b . b\nreplay 4 . . . . . . . .\nreplay 3 . . . w . . . .", Do("click onShowReplay"));
		}

		[Fact]
		public void G10_EverySeventhWinAsksForARating() {
			Start(6, aiBlack: true);
			Engine.Build(() => new GameObject("Plugin").AddComponent<PluginScript>());
			// With six level-0 wins stored, the win below is the seventh: 0_score becomes 7 and
			// the rating request is sent.
			PlayerPrefs.SetInt("0_score", 6);
			Place(". . . . . .", ". . . . . .", ". . b . . .", ". w . . . .", ". . . . . .", ". . . . . .");
			Do("drag 1 2 3 4");
			Assert.Contains("showAsk4Rate", PluginScript.sent);
			Assert.Equal(7, PlayerPrefs.GetInt("0_score"));
		}

		[Fact]
		public void G10_TheBackKeyAsksBeforeLeaving() {
			Start(8);
			// In a game the back key asks before leaving. Cancel closes the question, and onHome
			// after a second press loads home.
			string s = Do("key escape");
			Assert.Contains("label LeaveTitle: Leave the game?", s);
			Assert.Contains("buttons: onHome onCancel", s);
			Assert.DoesNotContain("LeaveTitle", Do("click onCancel"));
			Do("key escape");
			Do("click onHome");
			Assert.Equal("home", Application.loadedLevelName);
		}
	}
}
