/// <summary>
/// The game's shared constants: the mode chosen on the main menu.
/// </summary>
public static class Constants
{
	public enum GameType
	{
		kGameNone,
		kGameBarrels,
		kGameHelicopters,
		kGamePlanes,
		kGameScore,
		kGameFree,
		kGamePractice
	}
}
