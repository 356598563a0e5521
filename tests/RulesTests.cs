/*
 * Checks the move rules on placed positions, mostly by calling tryMove on the piece at the start
 * square and then reading dataBoard. Place's rows run from the top row down, as Board's do, with b
 * and w for men and capitals for kings. Static options such as take_rev, long_dames and must_take
 * are set before Start.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>The rules that the in-game jobs rest on.</summary>
	public class RulesTests : Play {
		const string Empty = ". . . . . .";

		/// <summary>
		/// Indexes dataBoard by column, then row, and moves without any tap or drag. The result
		/// tells whether the move was made.
		/// </summary>
		bool Move(int fx, int fy, int tx, int ty) { return rules.dataBoard[fx][fy].tryMove(tx, ty); }

		[Theory]
		[InlineData(false, false)]
		[InlineData(true, true)]
		public void AManTakesBackwardOnlyWithTheOption(bool takeRev, bool taken) {
			CheckersRules.take_rev = takeRev;
			Start(6);
			// White's man is at (2,2) with Black's man at (1,1) behind it. Only with take_rev does
			// the backward jump to (0,0) succeed and remove Black's man.
			Place(Empty, Empty, Empty, ". . w . . .", ". b . . . .", Empty);
			Assert.Equal(taken, Move(2, 2, 0, 0));
			Assert.Equal(!taken, rules.dataBoard[1][1] != null);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AKingTakesFromAfarOnlyWithLongKings(bool longKings) {
			CheckersRules.long_dames = longKings;
			Start(6);
			// A white king at (0,0) has a black man at (3,3), with two empty squares between them.
			// Only a long king may jump it from afar and land on (5,5).
			Place("b . . . . .", Empty, ". . . b . .", Empty, Empty, "W . . . . .");
			Assert.Equal(longKings, rules.dataBoard[0][0].canTake());
			Assert.Equal(longKings, Move(0, 0, 5, 5));
			Assert.Equal(longKings, rules.dataBoard[3][3] == null);
		}

		[Fact]
		public void ACaptureMustBeTakenWithTheOption() {
			CheckersRules.must_take = true;
			Start(6);
			// White can take with the man at (1,2) over (2,3), so with must_take the quiet move
			// from (5,2) is refused.
			Place(Empty, Empty, ". . b . . .", ". w . . . w", Empty, Empty);
			Assert.False(Move(5, 2, 4, 3));
			Assert.True(Move(1, 2, 3, 4));
		}

		[Fact]
		public void RefusedMovesAndTheOtherSidesPiecesLeaveTheBoardAsItWas() {
			Start(8);
			string board = Board();
			// Three tries are refused: moving Black on White's turn, a straight step from (2,2) to
			// (2,4), and a jump over the empty square (3,3).
			Do("drag 5 5 4 4");
			Do("tap 2 2");
			Do("tap 2 4");
			Do("drag 2 2 4 4");
			Assert.Equal(board, Board());
			Assert.True(rules.WhiteToPlay);
		}

		[Fact]
		public void WhitePawnSquaresMirrorTheBoardButTapsStillLand() {
			CheckersRules.pawnColor = Piece.Color.White;
			Start(8);
			// With white pawns the board object is mirrored by an x scale of -1, yet tapping (2,2)
			// then (3,3) still moves the white man there.
			Assert.Equal(-1, rules.transform.localScale.x);
			Do("tap 2 2");
			Do("tap 3 3");
			Assert.Equal(Piece.Color.White, rules.dataBoard[3][3].color);
		}

		[Fact]
		public void AMultiCaptureGoesOnAndItsPiecesLeaveTogether() {
			Start(6);
			// White at (0,1) can jump Black at (1,2) and then Black at (3,4).
			Place(Empty, ". . . b . .", Empty, ". b . . . .", "w . . . . .", Empty);
			Assert.True(Move(0, 1, 2, 3));
			// After the first jump the taken man stays on the board, marked en_rafle. The jumping
			// piece becomes Piece.mustFrom and White keeps the turn. Both taken men leave only
			// when the capture ends.
			Assert.False(rules.dataBoard[3][4] == null);
			Assert.True(rules.dataBoard[1][2].en_rafle);
			Assert.Same(rules.dataBoard[2][3], Piece.mustFrom);
			Assert.True(rules.WhiteToPlay);
			Assert.True(Move(2, 3, 4, 5));
			Assert.Null(rules.dataBoard[1][2]);
			Assert.Null(rules.dataBoard[3][4]);
			Assert.Equal(2, rules.player1.nPieceCapturees);
			// The capture ends on row 5, the far row, so the man is crowned.
			Assert.Equal(Piece.Kind.Reine, rules.dataBoard[4][5].kind);
		}

		[Fact]
		public void AGameLeftInAMultiCaptureLeavesTheNextOneFree() {
			Start(6);
			Place(Empty, ". . . b . .", Empty, ". b . . . .", "w . . . . .", Empty);
			Assert.True(Move(0, 1, 2, 3));
			Do("key escape");
			Do("click onHome");
			Do("click SetTwoPlayers");
			Do("click onPlay");
			// Leaving in the middle of that capture does not bind the next game to the old piece:
			// its first plain move is accepted.
			Do("drag 2 2 3 3");
			Assert.False(rules.dataBoard[3][3] == null);
		}

		[Fact]
		public void AManIsCrownedOnlyAtTheEndOfItsTurn() {
			CheckersRules.take_rev = true;
			Start(6);
			// With take_rev on, White at (1,3) jumps (2,4) to land on (3,5) on the far row, then
			// must go on backward over (4,4) to (5,3). It ends off the far row, so it stays a man
			// and the turn passes.
			Place(Empty, ". . b . b .", ". w . . . .", Empty, Empty, "b . . . . .");
			Move(1, 3, 3, 5);
			Assert.Equal(Piece.Kind.Pion, rules.dataBoard[3][5].kind);
			Move(3, 5, 5, 3);
			Assert.Equal(Piece.Kind.Pion, rules.dataBoard[5][3].kind);
			Assert.False(rules.WhiteToPlay);
		}

		[Theory]
		[InlineData(3, 1, 1, false)]
		[InlineData(4, 1, 1, true)]
		[InlineData(16, 1, 3, false)]
		[InlineData(17, 1, 3, true)]
		[InlineData(17, 2, 3, false)]
		[InlineData(26, 2, 3, true)]
		public void QuietMovesDrawByTheCountOfPieces(int quiet, int white, int black, bool draw) {
			Start(6);
			string[] rows = { Empty, Empty, Empty, Empty, Empty, Empty };
			// With black = 1 the row reads ". b . . . ." and with white = 2 the row reads "W . W .
			// . .", so there are black men on the top row and white kings on row 0.
			rows[0] = ". b . b . b".Substring(0, 4 * black - 1) + ". . . . . .".Substring(4 * black - 1);
			rows[5] = "W . W . . .".Substring(0, 4 * white - 1) + ". . . . . .".Substring(4 * white - 1);
			Place(rows);
			// Both counters start one short. The king's step from (0,0) to (1,1) is neither a
			// man's move nor a capture, so it brings the count to quiet. The draw comes at 4 quiet
			// moves for one king against one man, at 17 against three men, and at 26 for two kings
			// against three men.
			rules.lastPawnMove = quiet - 1;
			rules.lastPriseCount = quiet - 1;
			Move(0, 0, 1, 1);
			Assert.Equal(draw, rules.ui.nullJob.gameObject.activeSelf);
		}

		[Fact]
		public void UndoRestoresAWholeMultiCapture() {
			Start(6);
			// The extra black man at (0,5) leaves Black with a piece after both captures.
			Place("b . . . . .", ". . . b . .", Empty, ". b . . . .", "w . . . . .", Empty);
			string board = Board();
			Move(0, 1, 2, 3);
			Move(2, 3, 4, 5);
			// One undo takes back the whole two-jump capture: the pieces, the man's rank, the
			// capture count and Piece.mustFrom.
			Do("click OnClickBackIngame");
			Assert.Equal(board, Board());
			Assert.Equal(Piece.Kind.Pion, rules.dataBoard[0][1].kind);
			Assert.Equal(0, rules.player1.nPieceCapturees);
			Assert.Null(Piece.mustFrom);
		}

		[Fact]
		public void TheClockGainsItsBonusAndStopsWhileTheMenuIsOpen() {
			PlayerScript.initialTime = 60;
			PlayerScript.timeAddon = 10;
			Start(8);
			Do("drag 2 2 3 3");
			// 60 s, less the time the drag took, plus the 10 s bonus.
			float white = rules.player1.remaining;
			Assert.InRange(white, 69, 70);
			// Black's time left at this moment is the stored amount less what has run since its
			// timer started.
			float black = rules.player2.remaining - (Time.time - rules.player2.timerStart);
			Do("click OnClickMenu");
			Do("wait 30");
			Do("click OnClickBackUI");
			// 30 s with the menu open cost Black's clock at most 2 s.
			Assert.InRange(rules.player2.remaining - (Time.time - rules.player2.timerStart), black - 2, black);
		}
	}
}
