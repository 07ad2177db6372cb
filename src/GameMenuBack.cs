using UnityEngine;

public partial class GameMenu : MonoBehaviour {
	
	/// <summary>
	/// Esc (Android's back key) and Backspace: drops the newest screen of history and shows the one
	/// before it, as the button that opened it does. On the home screen the game ends.
	/// </summary>
	public void goBack() {
		if (history.Count < 2 || screen == (System.Action) splashScreen) {
			Application.Quit();
			return;
		}
		history.RemoveAt(history.Count - 1);
		
		switch ((string) history[history.Count - 1]) {
			case "howToPlayScreen":
				gt.texture = howToPlayScreenImage;
				screen = howToPlayScreen;
				break;
			case "optionsScreen":
				gt.texture = optionsScreenImage;
				screen = optionsScreen;
				break;
			case "levelScreen":
				screen = levelScreen;
				break;
			case "playScreen":
				checkLevel(board.level);
				break;
			default:
				screen = splashScreen;
				break;
		}
	}
}
