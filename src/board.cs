using UnityEngine;

/// <summary>
/// The script of the scene object "GameObject": keeps the level in play, puts the ball back at its
/// start and ends a level. The levels' walls and art are scene content.
/// </summary>
public class board : MonoBehaviour {
	// -1 while no level is in play yet, so that the first pick always restarts the board.
	public static int level = -1;
	
	Vector3 startPosition;
	
	void Start() {
		startPosition = GameObject.Find("Sphere").transform.position;
	}
	
	public void restart() {
		GameObject sphere = GameObject.Find("Sphere");
		sphere.transform.position = startPosition;
		sphere.rigidbody.velocity = Vector3.zero;
	}
	
	public void createLevel(int n) {
		level = n;
		restart();
	}
	
	// Saves the level as completed (zero-based, comma-separated) and makes the next one the level
	// in play, then tells the menu.
	public void levelComplete() {
		PlayerPrefs.SetString("completedLevels", PlayerPrefs.GetString("completedLevels") + "," + level);
		PlayerPrefs.Save();
		level++;
		GameObject.Find("Main Camera").SendMessage("setScreen", level < 12 ? "levelCompletedScreen" : "allLevelsCompleteEnd");
	}
}
