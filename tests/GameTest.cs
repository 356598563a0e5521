using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {

	/// <summary>
	/// A fresh start for each test: an empty data folder, no objects, and the game's static
	/// settings at their first values.
	/// </summary>
	public abstract class GameTest {
		public static readonly string data = Path.Combine(Path.GetTempPath(), "checkers-tests-" + Environment.ProcessId);

		static GameTest() {
			Environment.SetEnvironmentVariable("CHECKERS_DATA", data);
		}

		/// <summary>As a new start of the program: the first scene goes on to home.</summary>
		protected static void Relaunch() {
			typeof(LoadSceneScript).GetField("levelToLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "home");
		}

		protected GameTest() {
			if(Directory.Exists(data)) {
				Directory.Delete(data, true);
			}
			Directory.CreateDirectory(data);
			Engine.Reset();
			SavedGame.global_uid = 0;
			CheckersRules.size = 6;
			CheckersRules.pawnColor = Piece.Color.Black;
			CheckersRules.take_rev = false;
			CheckersRules.long_dames = false;
			CheckersRules.must_take = false;
			CheckersRules.difficulty = 0;
			CheckersRules.savedGame = null;
			CheckersRules.AIPlayBlack = true;
			CheckersRules.AIPlayWhite = false;
			CheckersRules.playRandom = false;
			PlayerScript.initialTime = 300;
			PlayerScript.timeAddon = 5;
			Piece.selected = null;
			Piece.mustFrom = null;
			Piece.touch_enabled = true;
			AudioListener.volume = 1;
			PluginScript.ResetStandIn();
			StatPart.difficulty = 0;
			Relaunch();
			// The rating is read again from the preferences.
			typeof(eloManager).GetField("eloPoint_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		}
	}
}
