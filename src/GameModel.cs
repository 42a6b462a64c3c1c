public class GameModel {
	// Test mode grants crown boss wins without the server and allows the crown boss debug calls.
	public static bool isTestMode = false;
}
