using System;
using System.Collections.Generic;
using System.IO;
using AndroidPlugin;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>Home, the saved games and the statistics: jobs H1 to H4, L1, S1 and S2.</summary>
	public class HomeTests : Play {
		/// <summary>
		/// Relaunches and returns the text of the scene the Loading scene leads to, which the tests
		/// expect to be home.
		/// </summary>
		static string Home() {
			Relaunch();
			return Host.Start("Loading");
		}

		[Fact]
		public void H1_TheGameStartsOnHomeAndSignsInOncePerInstall() {
			string s = Home();
			Assert.StartsWith("scene home\nbuttons: SetOnePlayer SetTwoPlayers onClickStats", s);
			Assert.Contains("track /Checkers_version_2/Home", PluginScript.sent);
			Assert.Contains("showPromo", PluginScript.sent);
			Assert.True(GameServices.isSignedIn());
			// After signing out, saving and relaunching, the player is still signed out, so the
			// automatic sign-in happens on the first launch and not on every start.
			GameServices.signOut();
			PlayerPrefs.Save();
			Home();
			Assert.False(GameServices.isSignedIn());
		}

		[Fact]
		public void H2_AOnePlayerGameOpensWithTheChosenSettings() {
			Home();
			Do("click SetOnePlayer");
			// Two steps right end at level 2, which shows as Hard and as CheckersRules.difficulty
			// 2. The pawn-position step gives white pawns and the board-size step gives an 8x8
			// board.
			Do("click onChangeDifficulty.OnRight");
			Do("click onChangeDifficulty.OnRight");
			Do("click onChangePawnPosition.OnRight");
			Do("click onChangeBoardSize.OnRight");
			// The scene text lists each toggle's state, so long kings can be seen turned on while
			// must-capture stays off.
			Assert.Contains("OnLongDames=on OnMustCapture=off", Do("click OnLongDames"));
			string s = Do("click onPlay");
			Assert.StartsWith("scene ingame\nboard 8x8, white to play", s);
			Assert.Contains("label BlackName: Hard", s);
			Assert.True(CheckersRules.AIPlayBlack && !CheckersRules.AIPlayWhite && CheckersRules.long_dames && !CheckersRules.must_take);
			Assert.Equal(Piece.Color.White, CheckersRules.pawnColor);
			Assert.Equal(2, CheckersRules.difficulty);
		}

		[Fact]
		public void H3_ATwoPlayerGameOpensWithTheChosenClocks() {
			Home();
			Do("click SetTwoPlayers");
			// Two steps of the timer chooser give 60 s per player and a 5 s bonus per move, as the
			// asserts on PlayerScript show.
			Do("click onChangeGameTimer.OnRight");
			Do("click onChangeGameTimer.OnRight");
			Do("click OnMustCapture");
			string s = Do("click onPlay");
			Assert.Contains("label WhiteName: Player", s);
			Assert.Contains("label BlackName: Player\nlabel BlackClock: 01:00", s);
			Assert.Contains("label WhiteClock: 01:0", Do("drag 2 2 3 3"));
			Assert.Equal(60, PlayerScript.initialTime);
			Assert.Equal(5, PlayerScript.timeAddon);
			Assert.True(CheckersRules.must_take);
			// White's clock after its move is 60 s, less the time the move took, plus the 5 s
			// bonus, so it lies between 63 and 65.
			Assert.InRange(rules.player1.remaining, 63, 65);
		}

		[Fact]
		public void H4_TheMenusOpenAndTheBackKeyClosesTheTopmostFirst() {
			Home();
			Do("click OnClickSettings");
			Assert.Contains("label AboutText", Do("click onAbout"));
			// The back key closes only the topmost panel. The first press closes About and leaves
			// the settings buttons, the second closes settings and returns home, and on home it
			// opens the quit dialog.
			string s = Do("key escape");
			Assert.DoesNotContain("AboutText", s);
			Assert.Contains("buttons: OnSound onAbout onBackButton", s);
			Assert.StartsWith("scene home\nbuttons: SetOnePlayer", Do("key escape"));
			Assert.Contains("label QuitTitle: Quit?", Do("key escape"));
			Do("click onCancel");
			// Each of these buttons sends a plugin message, which the asserts below find in
			// PluginScript.sent.
			Do("click facebook");
			Do("click share");
			Do("click moreGames");
			Assert.Contains("showFacebook YOUR_FACEBOOK_PAGE_ID", PluginScript.sent);
			Assert.Contains(PluginScript.sent, m => m.StartsWith("share \"I love playing Checkers !"));
			Assert.Contains("InterstitielShow", PluginScript.sent);
			Assert.Contains("label OnSignInSignOut.label: Sign out", Do("click OnClickGameCenter"));
			// The first back key closes the sign-in panel and the second opens the quit dialog on
			// home, whose onHome button sets Host.quit.
			Do("key escape");
			Do("key escape");
			Do("click onHome");
			Assert.True(Host.quit);
		}

		[Fact]
		public void H4_ALeftGameIsOfferedOnHomeThenContinuedOrDismissed() {
			Start(8);
			Do("drag 2 2 3 3");
			Do("drag 5 5 4 4");
			string board = Board();
			PlayerPrefs.Save();
			// With the preferences saved, the relaunch finds the unfinished game and offers it on
			// home.
			string s = Home();
			Assert.Contains("label ContinueTitle", s);
			Assert.Contains("continue_last_game hide_continue_last_game", s);
			Do("click continue_last_game");
			Assert.Equal(board, Board());
			Home();
			// Dismissing the offer sets last_game to 0, so the next launch offers nothing.
			s = Do("click hide_continue_last_game");
			Assert.DoesNotContain("ContinueTitle", s);
			Assert.Equal(0, PlayerPrefs.GetInt("last_game"));
			Assert.DoesNotContain("ContinueTitle", Home());
		}

		/// <summary>Saves a game of that mode and level, as the game's save button does.</summary>
		static void Save(bool pvp, int level) {
			// Every save holds the same 6 x 6 position, with one white man at [1][0] and one
			// recorded move, so saves differ only in mode and level.
			SavedGame g = new SavedGame { pvp = pvp, aiLvl = level, size = 6, pawnColor = Piece.Color.Black, moves = new List<Move>(), date = DateTime.Now.ToBinary() };
			g.piecesColors = new Piece.Color[6][];
			g.piecesKinds = new Piece.Kind[6][];
			for(int i = 0; i < 6; i++) {
				g.piecesColors[i] = new Piece.Color[6];
				g.piecesKinds[i] = new Piece.Kind[6];
			}
			g.piecesColors[1][0] = Piece.Color.White;
			g.piecesKinds[1][0] = Piece.Kind.Pion;
			g.moves.Add(new Move { fromX = 1, fromY = 1, toX = 0, toY = 2 });
			// incrUID comes before save, as in SavedGameTests, where the first game saved this way
			// reads back as number 0 and globalUid becomes 1.
			g.incrUID();
			g.save();
		}

		[Fact]
		public void L1_SavedGamesAreListedPerModeDeletedAndLoaded() {
			// Four saves are made, interleaved: two two-player games at level 0, and two games
			// against the computer at levels 1 and 3.
			Save(true, 0);
			Save(false, 1);
			Save(true, 0);
			Save(false, 3);
			Home();
			Do("click SetTwoPlayers");
			string s = Do("click OnShowSaved");
			Assert.StartsWith("scene sceneLoadGame", s);
			Assert.Contains("buttons: gotoHome selectMe(Clone) selectMe(Clone)", s);
			Assert.DoesNotContain("label Level", s);
			Assert.Contains("entry 2 2 . . . . . .\nentry 2 1 w . . . . .\nentry 2 0 . . . . . .", s);
			Do("click selectMe(Clone) 1");
			Do("click OnErase");
			Do("click OnDelete");
			Do("click selectMe(Clone) 1");
			// The list takes no taps while the delete dialog is open, the second time too.
			Assert.EndsWith("buttons: OnDelete OnCancelDelete", Do("click OnErase").TrimEnd());
			// Deleting the last two-player game returns to home. Four games less two leave
			// globalUid at 2, and the computer games, now numbers 0 and 1, keep their levels 1 and
			// 3.
			s = Do("click OnDelete");
			Assert.StartsWith("scene home", s);
			Assert.Equal(0, SavedGame.npvp());
			Assert.Equal(2, SavedGame.nai());
			Assert.Equal(2, SavedGame.globalUid());
			Assert.Equal(1, new SavedGame(0).aiLvl);
			Assert.Equal(3, new SavedGame(1).aiLvl);
			Do("click SetOnePlayer");
			s = Do("click OnShowSaved");
			// Levels 1 and 3 show as Medium and Master in the one-player list.
			Assert.Contains("label Level: Medium", s);
			Assert.Contains("label Level: Master", s);
			Assert.Contains(", Master\nentry 2 5 . . . . w .\nentry 2 4 . . . . . .", s);
			Do("click selectMe(Clone) 2");
			// Loading the second entry, the level 3 game, sets CheckersRules.difficulty to 3.
			s = Do("click OnLoadGame");
			Assert.Contains("2 w . . . . .", s);
			Assert.Equal(3, CheckersRules.difficulty);
			// Left at once, the loaded game comes back at its own level.
			Home();
			Do("click continue_last_game");
			Assert.Equal(3, CheckersRules.difficulty);
		}

		[Fact]
		public void S1_StatisticsShowTotalsBarsAndResetAfterConfirming() {
			// This seeds level 1 with three games started, one won and one drawn. The third start
			// has no result and counts as lost, so the screen shows 1, 1 and 1, and 1 win in 3
			// shows as 33%.
			StatPart.difficulty = 1;
			for(int i = 0; i < 3; i++) {
				StatPart.start();
			}
			StatPart.won(null);
			StatPart.draw();
			string s = Host.Start("stats");
			Do("click onChangeDifficulty.OnRight");
			s = Do("wait 0.1");
			Assert.Contains("label Won: 1\nlabel Drawn: 1\nlabel Lost: 1\nlabel WonPercent: 33%", s);
			Assert.Contains("label Day0.name: " + DateTime.Now.DayOfWeek, s);
			// Today's bar, Day0, has all three boxes on. Yesterday's bar, Day1, had no game, so
			// its first box stays off.
			StatPart today = GameObject.Find("Day0").GetComponent<StatPart>();
			Assert.True(today.box1.enabled && today.box2.enabled && today.box3.enabled);
			Assert.False(GameObject.Find("Day1").GetComponent<StatPart>().box1.enabled);
			// Reset asks first. Confirming clears the counts, so the totals vanish, nbgames is 0
			// and the rating shows 1199 points.
			Do("click onReset");
			s = Do("click OnDelete");
			Assert.DoesNotContain("label Won", s);
			Assert.Contains("label RatingPoints: 1199 points", s);
			Assert.Equal(0, StatPart.nbgames());
		}

		[Fact]
		public void S2_TheRatingBooksALossAtTheStartThenTheWin() {
			// Starting against the computer books the loss at once. The stored rating is already
			// 1172 before any move, 27 under the 1199 shown after a reset.
			Start(6, aiBlack: true);
			Assert.Equal(1172, PlayerPrefs.GetInt("EloPoint"));
			Place(". . . . . .", ". . . . . .", ". . b . . .", ". w . . . .", ". . . . . .", ". . . . . .");
			// The win replaces the booked loss: 1172 + 29 = 1201, which the screen shows as +2
			// points.
			string s = Do("drag 1 2 3 4");
			Assert.Contains("label goodJob.points: +2 points", s);
			Assert.Equal(1201, PlayerPrefs.GetInt("EloPoint"));
			Assert.Equal(1, StatPart.nbwon());
		}

		[Theory]
		[InlineData(1199, 0, 1200, 15, 0, -14)]
		[InlineData(1199, 30, 1200, 7, 0, -7)]
		[InlineData(2400, 30, 2200, 2, -2, -7)]
		[InlineData(2000, 30, 800, 1, -6, -13)]
		public void TheRatingStakesFollowKAndTheClampedGap(int elo, int games, int ai, int won, int draw, int lost) {
			PlayerPrefs.SetInt("EloPoint", elo);
			PlayerPrefs.SetInt("EloNgame", games);
			eloManager.startGame(ai);
			Assert.Equal(elo + lost, PlayerPrefs.GetInt("EloPoint"));
			eloManager.won();
			Assert.Equal(elo + won, eloManager.eloPoint());
			eloManager.draw();
			Assert.Equal(elo + draw, eloManager.eloPoint());
		}

		[Fact]
		public void StatKeysArePerLevelAndDayAndPercentsRoundDown() {
			StatPart.difficulty = 2;
			DateTime d = DateTime.Now.AddDays(-3);
			// prefKey counts days back from today and is built from the level, then the day of the
			// year and the year of that day.
			Assert.Equal("2_score_" + d.DayOfYear + "_" + d.Year, StatPart.prefKey(3));
			// With no game started the percentage is -1, not 0.
			Assert.Equal(-1, StatPart.percent());
			StatPart.start();
			StatPart.start();
			StatPart.start();
			StatPart.won(null);
			// One win in 3 starts is 33.3%, rounded down to 33. The win count is kept under
			// prefKey(0) and the start count under "start" + prefKey(0).
			Assert.Equal(33, StatPart.percent());
			Assert.Equal(1, PlayerPrefs.GetInt(StatPart.prefKey(0)));
			Assert.Equal(3, PlayerPrefs.GetInt("start" + StatPart.prefKey(0)));
		}
	}
}
