/*
 * Chooses a move for the computer player by forwarding the board state to one of twenty-four
 * native engine entry points. getMove reads the AI's side, difficulty, board size and three rule
 * flags from static CheckersRules fields. It then picks the entry point for that size (10, 8 or
 * 6), side and level (Easy to Master) and returns its int unchanged. The caller supplies the five
 * ulong sets plus fromX, fromY and choice; the class keeps no state of its own, so each call
 * depends only on those arguments and the current CheckersRules values.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Has no fields or instance members; everything is static, so getMove is called without an
/// instance.
/// </summary>
public class ai
{
	/// <summary>
	/// Each extern binds to the symbol of the same name in the native library loaded as iacheckers.
	/// The runtime resolves the library and symbol on first call, so a missing one surfaces then as
	/// DllNotFoundException or EntryPointNotFoundException rather than at startup. All twenty-four
	/// share this signature, and getMove passes its arguments through in this order. The bool
	/// parameters use default P/Invoke marshaling, which sends each as a four-byte value.
	/// </summary>
	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia10WhiteEasy(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia10WhiteMedium(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia10WhiteHard(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia10WhiteMaster(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	/// <summary>
	/// The Black variants take the same arguments as the White ones, with white_bits still before
	/// black_bits; only the entry point differs, chosen when CheckersRules.AIPlayWhite is false.
	/// </summary>
	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia10BlackEasy(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia10BlackMedium(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia10BlackHard(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia10BlackMaster(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	/// <summary>
	/// This group is reached when CheckersRules.size is 8; it has the same signature and argument
	/// order as the size-10 group above.
	/// </summary>
	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia8WhiteEasy(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia8WhiteMedium(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia8WhiteHard(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia8WhiteMaster(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia8BlackEasy(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia8BlackMedium(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia8BlackHard(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia8BlackMaster(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	/// <summary>
	/// This group is reached only when CheckersRules.size is 6; a size other than 10, 8 or 6
	/// reaches none of these bindings.
	/// </summary>
	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia6WhiteEasy(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia6WhiteMedium(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia6WhiteHard(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia6WhiteMaster(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia6BlackEasy(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia6BlackMedium(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia6BlackHard(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);

	[DllImport ("iacheckers")]
		public static extern int Java_com_renrivan_game_checkers_Ndk_ia6BlackMaster(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice, bool takeRev, bool longDames, bool mustTake);
		
    /// <summary>
    /// Returns the native engine's int for the current position, with no processing on the managed
    /// side. The eight inputs are forwarded as given, while four static CheckersRules fields pick
    /// the entry point and supply the three bool flags. Selection runs as three nested tests: board
    /// size, then side, then level, with the highest level tested first. Exactly one native call
    /// runs, or none if size or level is out of range.
    /// </summary>
    public static int getMove(ulong white_bits, ulong black_bits, ulong white_dames, ulong black_dames, ulong obstacles, int fromX, int fromY, int choice)
	{
		// The side the engine plays for is White only when AIPlayWhite is true and Black
		// otherwise, so a false value always routes to the Black entry points.
		Piece.Color color = (CheckersRules.AIPlayWhite == true) ? Piece.Color.White : Piece.Color.Black;
		// Shifts the zero-based difficulty into the 1 to 4 range tested below: difficulty 0 gives
		// level 1 and the Easy call, and difficulty 3 gives level 4 and Master. A difficulty below
		// 0 or above 3 matches no branch and ends at the final return 0.
		int level = CheckersRules.difficulty+1;
		int size = CheckersRules.size;
		
		// The three rule flags are read fresh on every call, so a rule change in CheckersRules
		// takes effect on the next requested move. They are read in the order mustTake, takeRev,
		// longDames but passed as takeRev, longDames, mustTake to match the extern parameter
		// order.
		var mustTake = CheckersRules.must_take;
		var takeRev = CheckersRules.take_rev;
		var longDames = CheckersRules.long_dames;
		
		// Size 10 is tested first, and sizes 8 and 6 follow as separate else-if branches; any
		// other size skips straight to return 0.
		if(size == 10)
		{
			// Within each size the Black side is tested first, and the else branch covers White.
			if(color == Piece.Color.Black)
			{
				if(level == 4)
				{
					// Level 4 is the top level, and each level branch returns directly, so nothing
					// after a match runs.
					return Java_com_renrivan_game_checkers_Ndk_ia10BlackMaster(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 3)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia10BlackHard(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 2)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia10BlackMedium(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 1)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia10BlackEasy(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
			}
			else
			{
				if(level == 4)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia10WhiteMaster(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 3)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia10WhiteHard(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 2)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia10WhiteMedium(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 1)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia10WhiteEasy(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
			}
		}
		else if(size == 8)
		{
			// This branch has the same side and level layout as the size-10 branch, using the ia8
			// entry points.
			if(color == Piece.Color.Black)
			{
				if(level == 4)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia8BlackMaster(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 3)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia8BlackHard(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 2)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia8BlackMedium(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 1)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia8BlackEasy(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
			}
			else
			{
				if(level == 4)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia8WhiteMaster(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 3)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia8WhiteHard(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 2)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia8WhiteMedium(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 1)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia8WhiteEasy(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
			}
		}
		else if(size == 6)
		{
			// The same layout is repeated for size 6, using the ia6 entry points.
			if(color == Piece.Color.Black)
			{
				if(level == 4)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia6BlackMaster(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 3)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia6BlackHard(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 2)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia6BlackMedium(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 1)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia6BlackEasy(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
			}
			else
			{
				if(level == 4)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia6WhiteMaster(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 3)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia6WhiteHard(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 2)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia6WhiteMedium(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
				else if(level == 1)
				{
					return Java_com_renrivan_game_checkers_Ndk_ia6WhiteEasy(white_bits, black_bits, white_dames, black_dames, obstacles, fromX, fromY, choice, takeRev, longDames, mustTake);
				}
			}
		}
		
		// This line is reached only when size is not 10, 8 or 6, or when level is outside 1 to 4;
		// the native library is not called and 0 is returned as is.
		return 0;
	}
}
