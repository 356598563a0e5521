/// <summary>
/// The computer's difficulty levels, numbered from zero as CheckersRules.difficulty is.
/// </summary>
public class DifficultyMaster {
	public enum Level {
		Easy = 0,
		Medium = 1,
		Hard = 2,
		Master = 3,
	}
}
