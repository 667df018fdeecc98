public enum GameWindow { Shop }

public static class GameWindowInterface {
	/// <summary>
	/// Opens the window's panel, which carries the window's name.
	/// </summary>
	public static void OpenWindow(GameWindow window){
		UITween.ShowTween(window.ToString());
	}
}
