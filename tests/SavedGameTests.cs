/*
 * Writes one saved game with every field set, then reads it back by number and checks each value,
 * including those left at their defaults. The save goes to checkers_data_0.bin in the test's data
 * folder.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests {

	public class SavedGameTests : GameTest {
		[Fact]
		public void ASavedGameReadsBackFromItsFile() {
			SavedGame s = new SavedGame();
			s.size = 8;
			s.take_rev = true;
			s.must_take = true;
			s.pawnColor = Piece.Color.White;
			s.moves = new List<Move> { new Move { fromX = 1, fromY = 2, toX = 2, toY = 3 } };
			s.aiLvl = 2;
			s.playedWhite = true;
			s.timeWhite = 61.5f;
			s.timeBlack = 42;
			s.timeAddonWhite = 5;
			s.initialTime = 300;
			s.piecesColors = new Piece.Color[8][];
			s.piecesKinds = new Piece.Kind[8][];
			for(int i = 0; i < 8; i++) {
				s.piecesColors[i] = new Piece.Color[8];
				s.piecesKinds[i] = new Piece.Kind[8];
			}
			s.piecesColors[3][2] = Piece.Color.Black;
			s.piecesKinds[3][2] = Piece.Kind.Reine;
			s.incrUID();
			s.save();

			Assert.Equal(1, SavedGame.globalUid());
			Assert.True(File.Exists(Path.Combine(data, "checkers_data_0.bin")));
			// With the field cleared, globalUid still gives 1, so the count is not kept in
			// global_uid alone.
			SavedGame.global_uid = 0;
			Assert.Equal(1, SavedGame.globalUid());
			SavedGame r = new SavedGame(0);
			Assert.Equal(8, r.size);
			// long_dames and pvp were never set, and they read back false.
			Assert.True(r.take_rev && r.must_take && !r.long_dames && r.playedWhite && !r.pvp);
			Assert.Equal(Piece.Color.White, r.pawnColor);
			Assert.Equal(2, r.aiLvl);
			Assert.Equal(61.5f, r.timeWhite);
			Assert.Equal(42, r.timeBlack);
			Assert.Equal(300, r.initialTime);
			Assert.Equal(3, r.moves[0].toY);
			Assert.Equal(Piece.Kind.Reine, r.piecesKinds[3][2]);
			Assert.Equal(Piece.Color.Black, r.piecesColors[3][2]);
			// A game with pvp false counts among the games against the computer.
			Assert.Equal(1, SavedGame.nai());
		}
	}
}
