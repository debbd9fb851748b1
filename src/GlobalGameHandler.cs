/// <summary>
/// The game's state, shared across scenes.
/// </summary>
public static class GlobalGameHandler {
	public enum GameState { GameOnMainMenu, GameOnLevelSelection, GameOnExit, GameStart }
	public static GameState gameState;
	// LevelNo counts from 0; TotalEnemy is the level's enemies and LevelTargetCount those left.
	public static int LevelNo, TotalEnemy, LevelTargetCount;
	public static float LevelTime;
	// The player's health, 0 to 100.
	public static float damage_player;
	public static bool LevelSuccessFlag, LevelOverFlag, LevelPauseFlag, LevelTimesUpFlag, TiltControl;
}
