using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Example {

	/// <summary>
	/// The host's part: loads a scene, runs frames until nothing moves, turns typed commands into
	/// taps, drags and keys, and prints what the screen shows.
	/// </summary>
	public static class Host {
		const int quietFrames = 45;
		const int maxFrames = 6000;

		public static bool quit { get { return Engine.quitRequested; } }

		/// <summary>Starts afresh in the scene and returns the first screen.</summary>
		public static string Start(string scene) {
			Engine.Reset();
			Scenes.Register();
			Application.LoadLevel(scene);
			Settle();
			return Screen();
		}

		/// <summary>Runs one typed command, lets the frames settle and returns the screen.</summary>
		public static string Do(string command) {
			string[] w = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string error = null;
			switch(w.Length == 0 ? "" : w[0]) {
			case "tap":
				error = Tap(Int(w, 1), Int(w, 2));
				break;
			case "drag":
				error = Drag(Int(w, 1), Int(w, 2), Int(w, 3), Int(w, 4));
				break;
			case "click":
				error = Click(w.Length > 1 ? w[1] : "", w.Length > 2 ? Int(w, 2) : 1);
				break;
			case "key":
				Input.PressKey(KeyCode.Escape);
				break;
			case "wait":
				int frames = (int)(float.Parse(w.Length > 1 ? w[1] : "1", CultureInfo.InvariantCulture) * 60);
				for(int i = 0; i < frames && !quit; i++) {
					Frame();
				}
				break;
			case "quit":
				Application.Quit();
				return "bye";
			default:
				error = "commands: tap X Y, drag X1 Y1 X2 Y2, click NAME [N], key escape, wait S, quit";
				break;
			}
			Settle();
			return (error == null ? "" : error + "\n") + Screen();
		}

		static int Int(string[] w, int i) {
			int n;
			return w.Length > i && int.TryParse(w[i], out n) ? n : -1;
		}

		static void Frame() {
			bool thinking = ComputerToMove();
			Engine.Frame();
			if(thinking) {
				Thread.Sleep(1);
			}
		}

		/// <summary>Runs frames until nothing has moved for a while, or a bound is reached.</summary>
		public static void Settle() {
			int quiet = 0;
			for(int i = 0; i < maxFrames && quiet < quietFrames && !quit; i++) {
				Frame();
				quiet = Moving() ? 0 : quiet + 1;
			}
		}

		static bool Moving() {
			foreach(UITweener t in UnityEngine.Object.FindObjectsOfType<UITweener>()) {
				if(t.enabled) {
					return true;
				}
			}
			foreach(Piece p in UnityEngine.Object.FindObjectsOfType<Piece>()) {
				if(p.metrics != null && p.inAnim()) {
					return true;
				}
			}
			foreach(ReplayScript e in UnityEngine.Object.FindObjectsOfType<ReplayScript>()) {
				if(e.board_go2.transform.childCount < Pieces(e.game)) {
					return true;
				}
			}
			return ComputerToMove();
		}

		/// <summary>How many sprites a saved game's small board has when fully drawn.</summary>
		static int Pieces(SavedGame g) {
			int n = 0;
			for(int x = 0; g.piecesColors != null && x < g.size; x++) {
				for(int y = 0; y < g.size; y++) {
					n += g.piecesColors[x][y] != 0 ? 1 : 0;
				}
			}
			return n;
		}

		static CheckersRules Rules() { return UnityEngine.Object.FindObjectOfType<CheckersRules>(); }

		static bool ComputerToMove() {
			CheckersRules r = Rules();
			if(r == null || !r.initialized || Over(r)) {
				return false;
			}
			return r.WhiteToPlay ? CheckersRules.AIPlayWhite : CheckersRules.AIPlayBlack;
		}

		static bool Over(CheckersRules r) {
			return r.ui.goodJob.gameObject.activeSelf || r.ui.badJob.gameObject.activeSelf || r.ui.nullJob.gameObject.activeSelf;
		}

		/// <summary>The screen point of the centre of board square X,Y, as the board is turned now.</summary>
		public static Vector2 Square(int x, int y) {
			CheckersRules r = Rules();
			Vector3 local = r.zero() + r.dx() * Vector3.right * x + r.dy() * Vector3.up * (y + 0.5f);
			return r.mainCamera.GetComponent<Camera>().WorldToScreenPoint(r.transform.TransformPoint(local));
		}

		static string Tap(int x, int y) {
			if(Rules() == null || Rules().dataBoard == null) {
				return "no board here";
			}
			UICamera.Tap(Square(x, y));
			return null;
		}

		static string Drag(int x1, int y1, int x2, int y2) {
			if(Rules() == null || Rules().dataBoard == null) {
				return "no board here";
			}
			UICamera.Drag(Square(x1, y1), Square(x2, y2), 10);
			return null;
		}

		/// <summary>Taps the button of that name; of several, the Nth from the top of the screen.</summary>
		static string Click(string name, int n) {
			List<BoxCollider> found = new List<BoxCollider>();
			foreach(BoxCollider c in UnityEngine.Object.FindObjectsOfType<BoxCollider>()) {
				if(c.gameObject.name == name && c.enabled) {
					found.Add(c);
				}
			}
			found.Sort((a, b) => ScreenPoint(b).y.CompareTo(ScreenPoint(a).y));
			if(n < 1 || n > found.Count) {
				return "no button " + name + (n > 1 ? " " + n : "");
			}
			UICamera.Tap(ScreenPoint(found[n - 1]));
			return null;
		}

		/// <summary>Where a collider's centre shows on the screen, through the camera that draws its layer.</summary>
		public static Vector2 ScreenPoint(BoxCollider c) {
			Camera cam = NGUITools.FindCameraForLayer(c.gameObject.layer);
			if(cam == null) {
				return new Vector2(-1, -1);
			}
			return cam.WorldToScreenPoint(c.transform.TransformPoint(c.center));
		}

		/// <summary>The scene, the board, the labels and the buttons that a tap can reach now.</summary>
		public static string Screen() {
			StringBuilder s = new StringBuilder();
			s.Append("scene ").Append(Application.loadedLevelName).Append('\n');
			CheckersRules r = Rules();
			if(r != null && r.dataBoard != null) {
				int size = CheckersRules.size;
				s.Append("board ").Append(size).Append('x').Append(size).Append(r.WhiteToPlay ? ", white" : ", black").Append(" to play\n");
				char[][] cells = Cells(size);
				for(int y = 0; y < size; y++) {
					for(int x = 0; x < size; x++) {
						Piece p = r.dataBoard[x][y];
						cells[x][y] = p == null ? '.' : Letter(p);
					}
				}
				Rows(s, "", cells);
			}
			movsListScript replay = UnityEngine.Object.FindObjectOfType<movsListScript>();
			if(replay != null) {
				char[][] cells = Cells(CheckersRules.size);
				foreach(Piece p in replay.pannelPieces.GetComponentsInChildren<Piece>()) {
					if(p.ui.alpha != 0) {
						cells[p.caseX][p.caseY] = Letter(p);
					}
				}
				Rows(s, "replay ", cells);
			}
			if(Application.loadedLevelName == "sceneLoadGame") {
				Entries(s);
			}
			foreach(UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
				if(l.enabled && !string.IsNullOrEmpty(l.text)) {
					s.Append("label ").Append(l.name).Append(": ").Append(l.text.Replace("\n", "\\n")).Append('\n');
				}
			}
			s.Append("buttons:");
			StringBuilder boxes = new StringBuilder();
			foreach(GameObject b in Buttons()) {
				s.Append(' ').Append(b.name);
				UICheckbox box = b.GetComponent<UICheckbox>();
				if(box != null) {
					boxes.Append(' ').Append(b.name).Append(box.isChecked ? "=on" : "=off");
				}
			}
			if(boxes.Length > 0) {
				s.Append("\ncheckboxes:").Append(boxes);
			}
			return s.ToString();
		}

		static char Letter(Piece p) {
			char c = p.color_ == Piece.Color.White ? 'w' : 'b';
			return p.kind_ == Piece.Kind.Reine ? char.ToUpper(c) : c;
		}

		static char[][] Cells(int size) {
			char[][] cells = new char[size][];
			for(int x = 0; x < size; x++) {
				cells[x] = new string('.', size).ToCharArray();
			}
			return cells;
		}

		/// <summary>Rows in the main board's form, the top row first, each after the prefix.</summary>
		static void Rows(StringBuilder s, string prefix, char[][] cells) {
			for(int y = cells.Length - 1; y >= 0; y--) {
				s.Append(prefix).Append(y);
				for(int x = 0; x < cells.Length; x++) {
					s.Append(' ').Append(cells[x][y]);
				}
				s.Append('\n');
			}
		}

		/// <summary>
		/// Each saved game shown, top to bottom as click counts them: its date, level and small board,
		/// the squares read back from where ReplayScript placed the sprites.
		/// </summary>
		static void Entries(StringBuilder s) {
			List<ReplayScript> entries = new List<ReplayScript>(UnityEngine.Object.FindObjectsOfType<ReplayScript>());
			entries.Sort((a, b) => ScreenPoint(b.GetComponent<BoxCollider>()).y.CompareTo(ScreenPoint(a.GetComponent<BoxCollider>()).y));
			for(int n = 1; n <= entries.Count; n++) {
				ReplayScript e = entries[n - 1];
				s.Append("entry ").Append(n).Append(": ").Append(e.date.text.Replace("\n", " "));
				if(e.difficulty.gameObject.activeInHierarchy) {
					s.Append(", ").Append(e.difficulty.text);
				}
				s.Append('\n');
				char[][] cells = Cells(e.game.size);
				Vector3 board = e.ChessBoard.transform.localPosition;
				float z = e.ChessBoard.transform.localScale.x / e.game.size;
				foreach(UISprite p in e.board_go2.GetComponentsInChildren<UISprite>()) {
					int x = (int)Mathf.Round((p.transform.localPosition.x - board.x) / z - 0.5f);
					int y = (int)Mathf.Round((p.transform.localPosition.y - board.y) / z - 0.5f);
					char c = p.spriteName.Contains("_W") ? 'w' : 'b';
					cells[x][y] = p.spriteName.StartsWith("King") ? char.ToUpper(c) : c;
				}
				Rows(s, "entry " + n + " ", cells);
			}
		}

		/// <summary>The objects off the board that a tap at their centre would reach.</summary>
		public static List<GameObject> Buttons() {
			List<GameObject> l = new List<GameObject>();
			foreach(BoxCollider c in UnityEngine.Object.FindObjectsOfType<BoxCollider>()) {
				GameObject g = c.gameObject;
				if(c.enabled && g.GetComponent<Piece>() == null && g.GetComponent<BoardScript>() == null && UICamera.Raycast(ScreenPoint(c)) == g) {
					l.Add(g);
				}
			}
			return l;
		}
	}
}
