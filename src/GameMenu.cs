/*
 * Drives the game's menus and screen flow with Unity's immediate-mode GUI. The delegate in screen
 * names the current screen, OnGUI calls it on every GUI event, and buttons switch screens by
 * reassigning it. The splash and level screens call pause(), which freezes Time.timeScale, and
 * play() restores the chosen speed. Start loads the speed, sound and completed-level settings from
 * PlayerPrefs. Levels are rebuilt through "restart" and "createLevel" messages, and setScreen lets
 * other code switch to the completion screens by name.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class GameMenu : MonoBehaviour {
	int level = -1;
	/// <summary>
	/// Speed that play() applies to Time.timeScale, computed as (sliderValue + 5) / 10 * 2: slider
	/// 0 gives 1.0, slider 3 gives 1.6 and slider 9 gives 2.8.
	/// </summary>
	float timeScale = 1;
	bool soundEnabled = true;
	
	/// <summary>
	/// Reassigning this takes effect on the next GUI event, because OnGUI invokes whatever it
	/// holds.
	/// </summary>
	Action screen;
	bool gameStarted;
	bool escPressed;
	bool backPressed;
	
	/// <summary>
	/// Static, so every instance shares it; screen names are appended as they are entered.
	/// </summary>
	public static ArrayList history = new ArrayList();
	/// <summary>
	/// Static, so other classes can read it without a reference; pause() and play() keep it in step
	/// with Time.timeScale.
	/// </summary>
	public static bool paused=false;
	
	public Texture2D splashScreenImage;
	public Texture2D howToPlayScreenImage;
	public Texture2D optionsScreenImage;
	public Texture2D levelImage;
	public Texture2D levelBoardImage;
	public Texture2D levelCompleteImage;
	public Texture2D gameEndImage;
	
	/// <summary>
	/// levelBoard stays null until levelScreen has run, so splashScreen wraps its reset in a try
	/// block and backButton checks it for null.
	/// </summary>
	GUITexture gt, levelBoard;
	
	/*  *****************  GUI STYLES  ***************  */
	public GUIStyle playButtonStyle;
	public GUIStyle howToPlayButtonStyle;
	public GUIStyle aboutButtonStyle;
	public GUIStyle helpTextStyle;
	public GUIStyle soundEnabledStyle;
	public GUIStyle homeButtonStyle;
	public GUIStyle menuButtonStyle;
	public GUIStyle replayButtonStyle;
	public GUIStyle nextLevelButtonStyle;
	public GUIStyle grassButtonStyle;
	public GUIStyle snowButtonStyle;
	public GUIStyle seaButtonStyle;
	public GUIStyle cosmoButtonStyle;
	
	/*  *****************  GRASS LEVELS  ***************  */
	public GUIStyle grassLevelButtonStyle;
	public GUIStyle grassLevelCompleteButtonStyle;
	public GUIStyle grassLevelInProgressButtonStyle;
	
	public GUIStyle labelGreenStyle;
	
	public GUISkin guiSkin;
	
	int buttonWidth = 200;
	
	/// <summary>
	/// Runs on every GUI event while it is current, so it looks up guiTexture and rescales it each
	/// time. The stretch goes on the longer axis: at 1280x720, r = 1.778 + 0.15 ≈ 1.93 on y; at
	/// 720x1280, r = 1.778 - 0.1 ≈ 1.68 on x.
	/// </summary>
	public void splashScreen() {
		try {
			levelBoard.texture = null;
		} catch (Exception) {
		}
		pause();
		gt = GameObject.Find("guiTexture").guiTexture;
		gt.texture = splashScreenImage;
		
		float r;
		
		if (Screen.width > Screen.height) {
			r = (float) Screen.width / Screen.height +0.15f;
			gt.transform.localScale = new Vector3(1,r,0);
		} else if (Screen.width < Screen.height) {
			r = (float) Screen.height / Screen.width -0.1f;
			gt.transform.localScale = new Vector3(r,1,0);
		} else {
			gt.transform.localScale = new Vector3(1,1,0);
		}
		
		if (GUI.Button(new Rect(0,Screen.height -76,buttonWidth,60), "HOW TO PLAY", howToPlayButtonStyle)) {
			history.Add("howToPlayScreen");
			gt.texture = howToPlayScreenImage;
			screen = howToPlayScreen;
		}
		
		// PLAY leaves the background texture unchanged, because levelScreen sets its own on its
		// first call.
		if (GUI.Button(new Rect(Screen.width - buttonWidth,Screen.height -137,buttonWidth,60), "PLAY", playButtonStyle)) {
			history.Add("levelScreen");
			screen = levelScreen;
		}
		
		if (GUI.Button(new Rect(Screen.width - buttonWidth,Screen.height -76,buttonWidth,60), "OPTIONS", playButtonStyle)) {
			history.Add("optionsScreen");
			gt.texture = optionsScreenImage;
			screen = optionsScreen;
		}
		
		// Thin strip across the bottom 15 pixels that opens a web page in the system browser.
		if (GUI.Button(new Rect(0,Screen.height -15,Screen.width,15), "Made by Alex Example - Demo Games - v1.0.0", aboutButtonStyle)) {
			Application.OpenURL("http://www.demo-games.example");
		}
		
		
	}
	
	public void howToPlayScreen() {
		screenTitle("HOW TO PLAY");
		backButton();
		GUI.BeginGroup(new Rect(0,60+ 7,Screen.width,Screen.height), "Phone/Tablet: \n\n - Tilt your device to move the ball.\n\t - Press back button to go back and to exit.\n\nComputer:\n\n- Use arrow keys to move the ball.\n - Press Back or Esc key to go back.",helpTextStyle);
		GUI.EndGroup();
	}
	
	/// <summary>
	/// These hold the values last written to PlayerPrefs, so optionsScreen saves only when
	/// something changes rather than on every GUI event.
	/// </summary>
	bool savedSoundEnabled = true;
	float savedSliderValue = 0;
	
	/// <summary>
	/// A whole number from 0 to 9, shown and stored as one higher so the player sees 1 to 10.
	/// </summary>
	float sliderValue = 3.0f;
	float maxSliderValue = 10.0f;
	
	public void optionsScreen() {
		GUI.skin = guiSkin;
		
		screenTitle("OPTIONS");
		backButton();
		
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 130,Screen.height / 2,300,200));
			GUILayout.BeginVertical();
				soundEnabled = GUILayout.Toggle(soundEnabled, "Enable Sounds");
					GUILayout.Space(40);
				GUILayout.Label("Game Speed: " + (sliderValue + 1), helpTextStyle, GUILayout.Width(250));
					GUILayout.Space(20);
				// The int cast snaps the slider to whole steps, and the clamp below turns the top
				// value 10 into 9, which is shown as "Game Speed: 10".
				sliderValue = (int) GUILayout.HorizontalSlider(sliderValue,0,maxSliderValue, GUILayout.Width(250));
					if (sliderValue > maxSliderValue -1) {
						sliderValue = maxSliderValue -1;
					}
	    	GUILayout.EndVertical();
	  	GUILayout.EndArea();
	  	

  		if (soundEnabled != savedSoundEnabled) {
			// Stored as 2 or 1, so a missing key (0) can be told apart; Start treats 0 as on.
			PlayerPrefs.SetInt("soundEnabled", soundEnabled ? 2 : 1);
			PlayerPrefs.Save();
			savedSoundEnabled = soundEnabled;
		}
		
		if (savedSliderValue != sliderValue) {
			PlayerPrefs.SetInt("gameSpeed", (int) sliderValue+1);
			PlayerPrefs.Save();
			// Only recomputed here; the new speed takes effect the next time play() runs.
			timeScale = (sliderValue + 5) / 10 * 2;
			savedSliderValue = sliderValue;
		}
	}
	
		
	/// <summary>
	/// Level indices as strings, taken from a comma-separated PlayerPrefs entry; a missing entry
	/// gives an array that matches no index.
	/// </summary>
	string[] completedLevels;
	
	/// <summary>
	/// Index i is zero-based and labelled i+1. The completed style is checked last, so it overrides
	/// the in-progress style when both apply.
	/// </summary>
	public void levelScreen() {
		pause();
		gt.texture = levelImage;
		int seasonSpacing = 10;
		
		levelBoard = GameObject.Find("levelTexture").guiTexture;
		levelBoard.texture = levelBoardImage;
		
		levelBoard.transform.position = new Vector3(0.5f, 0.5f,0.001f);
		levelBoard.pixelInset = new Rect(-193, -146, 386, 443);
		
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 180, Screen.height / 2 - 293, 380, 380));
			GUILayout.BeginVertical();
				GUILayout.Label("Levels:", labelGreenStyle);
					
				GUILayout.Space(5);
				// Twelve levels laid out four per row; for example, i = 6 lands in column 2, row 1.
				for (int i = 0; i < 12; i++) {
					int column = i % 4;
					int row = i / 4;
					int cellSize = 93;
					
					GUIStyle currentLevelStyle = grassLevelButtonStyle;
					
					if (i == board.level) {
						currentLevelStyle = grassLevelInProgressButtonStyle;
					}
					
					for (int a =0; a < completedLevels.Length; a++) {
						if (i.ToString() == completedLevels[a]) {
							currentLevelStyle = grassLevelCompleteButtonStyle;
						}
					}
					
					// checkLevel runs before levelBoard is cleared, which hides the board image
					// before play starts.
					if (GUI.Button(new Rect((column * cellSize),(row * cellSize) + 30,cellSize-10,cellSize-10), (i+1).ToString(), currentLevelStyle)) {
						history.Add("playScreen");
						checkLevel(i);
						gameStarted = true;
						levelBoard.texture = null;
					}
				}
				
			GUILayout.EndVertical();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 180, Screen.height / 2 + 32, 380, 200));
			
			GUILayout.BeginVertical();
				GUILayout.Label("Seasons:", labelGreenStyle);
					GUILayout.Space(-5);
				GUILayout.BeginHorizontal();
					
					if (GUILayout.Button(string.Empty, grassButtonStyle)) {
						
					}
					GUILayout.Space(seasonSpacing);
					if (GUILayout.Button(string.Empty, snowButtonStyle)) {
					}
					GUILayout.Space(seasonSpacing);
					if (GUILayout.Button(string.Empty, seaButtonStyle)) {
					}
					GUILayout.Space(seasonSpacing);
					if (GUILayout.Button(string.Empty, cosmoButtonStyle)) {
					}
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			
		GUILayout.EndArea();
		
			backButton();
	}
	
	/// <summary>
	/// The button is 20 pixels larger than the screen on each axis, so a click anywhere counts. The
	/// screen switches to playScreen, which resumes time on the next GUI event.
	/// </summary>
	public void newGameScreen() {
		if (GUI.Button(new Rect(-10, -10, Screen.width + 20, Screen.height + 20), "Tap or Click to start")) {
			screen = playScreen;
			GameObject.Find("Sphere").BroadcastMessage("setStartAcceleration");
		}
	}
	
	/// <summary>
	/// Each button first calls guirestart, which pauses and selects newGameScreen. Menu and Next
	/// then override that choice, while Replay keeps it. Replay passes board.level - 1 and Next
	/// passes board.level, so with board.level = 4, Replay builds 3 and Next builds 4.
	/// </summary>
	public void levelCompletedScreen() {
		gt.texture = levelCompleteImage;
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 120,Screen.height / 2 + 25,300,200));
			GUILayout.BeginHorizontal();
				if (GUILayout.Button(string.Empty, menuButtonStyle)) {
					guirestart();
					screen = levelScreen;
				}
				if (GUILayout.Button(string.Empty, replayButtonStyle)) {
					guirestart();
					GameObject.Find("GameObject").BroadcastMessage("createLevel", board.level-1);
					gt.texture = null;
				}
				if (GUILayout.Button(string.Empty, nextLevelButtonStyle)) {
					guirestart();
					GameObject.Find("GameObject").BroadcastMessage("createLevel", board.level);
					screen = nextLevelScreen;
				}
				
				
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Calls play() on every GUI event, which keeps the background cleared and Time.timeScale at
	/// the chosen speed.
	/// </summary>
	public void playScreen() {
		play();
	}
	
	public void pauseScreen() {
		pause();
	}
	
	public void nextLevelScreen() {
		gt.texture = null;
		// board.level is shown as a one-based number.
		if (GUI.Button(new Rect(-10, -10, Screen.width + 20, Screen.height + 20), "Level: " + (board.level + 1) + " \nTap or click to start")) {
			guirestart();
			screen = playScreen;
		}
	}
	
	public void gameOverScreen() {
	}
	
	public void allLevelsCompleteEnd() {
		gt.texture = gameEndImage;
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 100,Screen.height / 2,300,200));
			GUILayout.Label("Made by Alex Example - Demo Games\n(c)2012 - All Rights Reserved",helpTextStyle);
			GUILayout.Space(20);
			GUILayout.BeginVertical();
				GUILayout.BeginHorizontal();
					GUILayout.Space(60);
					// Records "levelCompletedScreen" in history before returning to the splash
					// screen.
					if (GUILayout.Button(string.Empty, homeButtonStyle)) {
						history.Add("levelCompletedScreen");
						screen = splashScreen;
					}
					
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		GUILayout.EndArea();
		
	}
	
	void Start() {
		history.Add("splashScreen");
		screen = splashScreen;
		
		int gameSpeed = PlayerPrefs.GetInt("gameSpeed");
		
		// Stored speeds are 1 to 10, so 0 means the key is missing and the default 3 is kept; a
		// stored 4 gives slider 3 and a timeScale of 1.6.
		sliderValue = gameSpeed != 0 ? gameSpeed-1 : sliderValue;
		timeScale = (sliderValue + 5) / 10 * 2;
		
		int soundE = PlayerPrefs.GetInt("soundEnabled");
		// Sound counts as on when stored as 2 or when never saved.
		soundEnabled = soundE == 2 || soundE == 0;
		
		setCompletedLevels();
		
		pause();
	}
	
	/// <summary>
	/// setScreen calls this again so levels completed during play appear on the level screen.
	/// </summary>
	public void setCompletedLevels() {
		completedLevels = PlayerPrefs.GetString("completedLevels").Split(',');
	}
	public void pause() {
		paused = true;
		Time.timeScale = 0.0f;
	}
	
	public void play() {
		gt.texture = null;
		paused = false;
		Time.timeScale = timeScale;
	}
	
	/// <summary>
	/// Always leaves the menu on newGameScreen, paused. Callers that want another screen must
	/// assign it after this call.
	/// </summary>
	private void guirestart() {
		Debug.Log("gui restart");
		GameObject.Find("GameObject").BroadcastMessage("restart");
		screen = newGameScreen;
		pause();
	}
	
	/// <summary>
	/// An unrecognised name leaves the screen unchanged but still pauses the game.
	/// </summary>
	public void setScreen(string scr) {
		switch (scr) {
			case "levelCompletedScreen":
				screen = levelCompletedScreen;
				setCompletedLevels();
				break;
			case "allLevelsCompleteEnd":
				screen = allLevelsCompleteEnd;
				setCompletedLevels();
				break;
		}
		
		pause();
	}
	
	/// <summary>
	/// Goes home without adding to history.
	/// </summary>
	private void backButton() {
		if (GUI.Button(new Rect(Screen.width - buttonWidth,Screen.height -60,buttonWidth,60), "BACK TO HOME", playButtonStyle)) {
			screen = splashScreen;
			if (levelBoard != null) {
				levelBoard.texture = null;
			}
		}
	}
	
	private void screenTitle(string title) {
		GUI.Label(new Rect(0,0,buttonWidth,60), title, howToPlayButtonStyle);
	}
	
	/// <summary>
	/// guirestart runs only when the chosen level differs. If board.level is 2, choosing button 3
	/// (level 2) goes straight to newGameScreen, while choosing button 5 sets level 4 and restarts.
	/// </summary>
	private void checkLevel(int level) {
		screen = playScreen;
		
		gt.texture = null;
		screen = newGameScreen;
		pause();
		
		if (board.level != level) {
			board.level = level;
			guirestart();
	    	
		}
	}
	
	/*  **************************  DETECT ESC PRESS AND INPUT BUTTON PRESS   *************  */
	
	private void OnGUI() {
		// Escape is polled from here. escPressed and backPressed ensure a single press calls goBack()
		// once, even though OnGUI runs for several events per frame and while the key is held.
		FixedUpdate();

		Event e = Event.current;
		
		// P and O act on every key event while held; Backspace is latched by backPressed, which
		// FixedUpdate clears when the key is released.
		if (e.isKey) {
			
			if (Input.GetKey (KeyCode.P)) {
				screen = pauseScreen;
			}
			
			if (Input.GetKey (KeyCode.O)) {
				screen = playScreen;
			}
			
			if (Input.GetKey (KeyCode.Backspace) && !backPressed) {
				backPressed = true;
				goBack();
			}
			
		}
		
		if (screen != null) {
			screen();
		}
		
	}
	
	
	/// <summary>
	/// Unity stops calling FixedUpdate while Time.timeScale is 0, so the extra call from OnGUI
	/// keeps Escape working on paused screens.
	/// </summary>
	void FixedUpdate(){
	    if(Input.GetKeyDown(KeyCode.Escape)){
			if (escPressed == true) {
				return;
		    }
		    
		    escPressed = true;
		    goBack();
	    }
	    if(Input.GetKeyUp(KeyCode.Escape)){
	    	escPressed = false;
		}
	    if(Input.GetKeyUp(KeyCode.Backspace)){
	    	backPressed = false;
		}
	}
}
