/// <summary>
/// Phases of one run: preparing, simulating, counting down to the end, and finished.
/// </summary>
public class GameState {
	public enum State {
		PREPARE,
		SIMULATING,
		COUNTENDGAME,
		ENDGAME
	}
}
