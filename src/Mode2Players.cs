/// <summary>
/// How two players on one device share the board.
/// </summary>
public enum Mode2Players {
	// The board keeps its direction.
	J1_Vs_J2_SameDirection = 0,
	// The board turns after each move to face the player to play.
	J1_Vs_J2 = 1,
}
