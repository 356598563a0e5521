using System.Collections.Generic;
using Example;
using UnityEngine;

namespace Tests {

	/// <summary>A game as the example builds it, played through the host's typed commands.</summary>
	public abstract class Play : GameTest {
		protected CheckersRules rules { get { return Object.FindObjectOfType<CheckersRules>(); } }

		/// <summary>Starts the game scene; two players unless a side is the computer's.</summary>
		protected string Start(int size = 6, bool aiBlack = false, bool aiWhite = false) {
			CheckersRules.size = size;
			CheckersRules.AIPlayBlack = aiBlack;
			CheckersRules.AIPlayWhite = aiWhite;
			return Host.Start("ingame");
		}

		protected string Do(string command) { return Host.Do(command); }

		/// <summary>Puts the pieces as drawn, the top row first (w b men, W B kings), and takes the others off.</summary>
		protected void Place(params string[] rows) {
			List<Piece> free = new List<Piece>(rules.li);
			int size = rows.Length;
			for(int i = 0; i < size; i++) {
				string row = rows[i].Replace(" ", "");
				for(int x = 0; x < size; x++) {
					char c = row[x];
					if(c == '.') {
						continue;
					}
					Piece p = free[0];
					free.RemoveAt(0);
					p.color = char.ToLower(c) == 'w' ? Piece.Color.White : Piece.Color.Black;
					p.kind = char.IsUpper(c) ? Piece.Kind.Reine : Piece.Kind.Pion;
					p.caseX = x;
					p.caseY = size - 1 - i;
				}
			}
			foreach(Piece p in free) {
				rules.li.Remove(p);
				p.gameObject.SetActive(false);
			}
			rules.reset();
			Host.Settle();
		}

		/// <summary>The board as the screen shows it, top row first.</summary>
		protected string Board() {
			string[] lines = Host.Screen().Split('\n');
			return string.Join("\n", lines, 2, CheckersRules.size);
		}

		protected static string Rows(params string[] rows) {
			List<string> l = new List<string>();
			for(int i = 0; i < rows.Length; i++) {
				l.Add((rows.Length - 1 - i) + " " + rows[i]);
			}
			return string.Join("\n", l);
		}
	}
}
