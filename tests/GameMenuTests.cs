/*
 * Drives the menu through the example Host and checks the printed frames, the raw preferences file
 * and the ball's position. The preferences path, the screen size and the scene are all static, so
 * each test calls start before anything else. Every Host.run command produces two frames: the
 * input applies during the first frame, and the returned text comes from the second.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Each test starts the game through the example host, with saved preferences of its own.
public class GameMenuTests {
	/// <summary>
	/// Replaces the previous test's preferences file with a new temp file holding lines of
	/// "name\tvalue". This keeps saved levels and options from leaking between tests.
	/// </summary>
	static string start(string prefs = "") {
		File.Delete(PlayerPrefs.path);
		PlayerPrefs.path = Path.GetTempFileName();
		File.WriteAllText(PlayerPrefs.path, prefs);
		// Set before load so the first frame already scales the splash for a 1280x720 landscape
		// screen.
		Screen.width = 1280;
		Screen.height = 720;
		Host.load();
		return Host.frame();
	}
	
	// Runs the commands and returns what the last one printed.
	static string run(params string[] commands) {
		// Stays empty when no commands are given.
		string printed = "";
		foreach (string command in commands) {
			printed = Host.run(command);
		}
		return printed;
	}
	
	/// <summary>
	/// Reads the file raw, so assertions match the exact "name\tvalue" lines the game wrote.
	/// </summary>
	static string saved { get { return File.ReadAllText(PlayerPrefs.path); } }
	/// <summary>
	/// Read fresh on each access, so two reads taken around a command show whether the ball moved.
	/// </summary>
	static Vector3 ball { get { return GameObject.Find("Sphere").transform.position; } }
	
	[Fact]
	public void startRestoresSavedOptionsAndLevelsOnThePausedHomeScreen() {
		// completedLevels is saved zero-based, so ",4" must show button "5" as completed.
		string home = start("gameSpeed\t10\nsoundEnabled\t1\ncompletedLevels\t,4");
		Assert.Contains("Button \"PLAY\"", home);
		Assert.Contains("timeScale 0, level -1, texture splashScreenImage", home);
		
		string options = Host.run("click OPTIONS");
		Assert.Contains("Toggle \"Enable Sounds\" off", options);
		Assert.Contains("Game Speed: 10", options);
		Assert.Contains("\"5\" grassLevelCompleteButtonStyle", run("click BACK", "click PLAY"));
	}
	
	[Fact]
	public void homeScreenOpensTheMakersAddressAndStretchesTheSplashByTheAspectRatio() {
		start();
		Assert.Contains("log: OpenURL http://www.demo-games.example", Host.run("click Made by"));
		Assert.Equal(1.93, GameObject.Find("guiTexture").transform.localScale.y, 2);
		
		// Swapping the dimensions makes the screen portrait; a bare Host.frame re-runs OnGUI
		// without any input.
		Screen.width = 720;
		Screen.height = 1280;
		Host.frame();
		Assert.Equal(1.68, GameObject.Find("guiTexture").transform.localScale.x, 2);
	}
	
	[Fact]
	public void howToPlayShowsTheHelpAndGoesBackToHome() {
		start();
		string help = Host.run("click HOW TO PLAY");
		Assert.Contains("Group \"Phone/Tablet:", help);
		Assert.Contains("texture howToPlayScreenImage", help);
		Assert.Contains("texture splashScreenImage", Host.run("click BACK TO HOME"));
	}
	
	[Fact]
	public void optionsAreSavedAtOnceAndTheSpeedBecomesTheTimeScaleInPlay() {
		start();
		string options = run("click OPTIONS", "click Enable", "slide 10");
		Assert.Contains("Toggle \"Enable Sounds\" off", options);
		Assert.Contains("Game Speed: 10", options);
		Assert.Contains("soundEnabled\t1", saved);
		Assert.Contains("gameSpeed\t10", saved);
		Assert.Contains("timeScale 2.8,", run("click BACK", "click PLAY", "click 1", "click Tap"));
	}
	
	[Fact]
	public void pickingALevelOpensTapToStartAndRepickingItKeepsTheBoard() {
		start();
		Host.run("click PLAY");
		// Button "3" picks zero-based level 2. Because board.level starts at -1, this first pick
		// restarts the board.
		string tap = Host.run("click 3");
		Assert.Contains("Button \"Tap or Click to start\"", tap);
		Assert.Contains("level 2", tap);
		Assert.Contains("log: gui restart", tap);
		
		// The arrow key is held for one frame only; Backspace then leaves play for the level
		// screen.
		run("click Tap", "key RightArrow");
		Assert.Contains("\"3\" grassLevelInProgressButtonStyle", Host.run("key Backspace"));
		Vector3 moved = ball;
		Assert.NotEqual(Vector3.zero, moved);
		// Picking the level already in play keeps the board, so the ball stays where the arrow key
		// left it.
		Assert.DoesNotContain("gui restart", Host.run("click 3"));
		Assert.Equal(moved, ball);
	}
	
	[Fact]
	public void tapToStartPlaysAndTakesThePresentTiltAsTheStart() {
		start();
		run("click PLAY", "click 1", "tilt 0.3 0.2 0");
		// Tap stores the current tilt as level, so the same tilt afterwards gives zero force and
		// the ball stays at the origin.
		Assert.Contains("timeScale 1.6,", Host.run("click Tap"));
		Host.run("tilt 0.3 0.2 0");
		Assert.Equal(Vector3.zero, ball);
	}
	
	/// <summary>
	/// Starts level 1 from zero tilt, then tilts right for one command (two frames) and returns how
	/// far the ball went.
	/// </summary>
	static float rollRight(string prefs) {
		start(prefs);
		run("click PLAY", "click 1", "tilt 0 0 0", "click Tap", "tilt 0.3 0 0");
		return ball.x;
	}
	
	[Fact]
	public void ballMovesByTiltAndArrowKeysFurtherAtHigherSpeedAndNotWhilePaused() {
		float fast = rollRight("gameSpeed\t10");
		// The default speed must still move the ball, but less far than gameSpeed 10.
		Assert.InRange(rollRight(""), 0.001f, fast - 0.001f);
		Host.run("key UpArrow");
		Assert.True(ball.z > 0);
		
		// After P the time scale is 0, so the host skips FixedUpdate and the position step, and
		// neither keys nor tilt move the ball.
		Host.run("key P");
		Vector3 paused = ball;
		run("key UpArrow", "tilt 0 0.5 0");
		Assert.Equal(paused, ball);
	}
	
	[Fact]
	public void pPausesAndOPlaysOn() {
		start();
		run("click PLAY", "click 1", "click Tap");
		Assert.Contains("timeScale 0,", Host.run("key P"));
		Assert.Contains("timeScale 1.6,", Host.run("key O"));
	}
	
	[Fact]
	public void completedLevelIsSavedAndOffersMenuNextLevelAndReplay() {
		start();
		run("click PLAY", "click 1", "click Tap");
		// The first frame sends OnTriggerEnter, and the board saves level 0 before moving on.
		string done = Host.run("goal");
		Assert.Contains("Button \"\" nextLevelButtonStyle", done);
		Assert.Contains("texture levelCompleteImage", done);
		Assert.Contains("completedLevels\t,0", saved);
		
		string levels = Host.run("click menuButtonStyle");
		Assert.Contains("\"1\" grassLevelCompleteButtonStyle", levels);
		Assert.Contains("\"2\" grassLevelInProgressButtonStyle", levels);
		
		run("click 2", "click Tap", "goal");
		// Completing level 2 advanced board.level from 1 to 2, so the next-level label reads
		// "Level: 3".
		Assert.Contains("Button \"Level: 3 \\nTap or click to start\"", Host.run("click nextLevelButtonStyle"));
		Assert.Contains("timeScale 1.6, level 2", Host.run("click Level"));
		
		Host.run("goal");
		string replay = Host.run("click replayButtonStyle");
		Assert.Contains("Button \"Tap or Click to start\"", replay);
		Assert.Contains("level 2", replay);
	}
	
	[Fact]
	public void theTwelfthLevelEndsOnTheEndScreenWhoseHomeButtonShowsHome() {
		start();
		// Button "12" sets level 11. Completing it makes level 12, which is not below 12, so the
		// end screen appears.
		Assert.Contains("texture gameEndImage", run("click PLAY", "click 12", "click Tap", "goal"));
		Assert.Contains("Button \"PLAY\"", Host.run("click homeButtonStyle"));
		Assert.Contains("\"12\" grassLevelCompleteButtonStyle", Host.run("click PLAY"));
	}
	
	[Fact]
	public void escAndBackspaceGoBackOnceAPressAndEscOnHomeQuits() {
		start();
		Host.run("click OPTIONS");
		Assert.Contains("texture splashScreenImage", Host.run("key Escape"));
		
		// A held key sends OnGUI an event for each repeat: Backspace still goes back once.
		Host.run("click PLAY");
		// Simulates a repeating held key: OnGUI is called directly and then again by Host.frame.
		// History must shrink once, and the game must not quit.
		Input.held.Add(KeyCode.Backspace);
		Event.current.isKey = true;
		GameObject.Find("Main Camera").SendMessage("OnGUI");
		Assert.Contains("texture splashScreenImage", Host.frame());
		Assert.False(Application.hasQuit);
		
		run("click PLAY", "click 2", "click Tap");
		string levels = Host.run("key Backspace");
		Assert.Contains("timeScale 0, level 1, texture levelImage", levels);
		
		// In play FixedUpdate runs twice a frame: one press still goes back once.
		run("click 2", "click Tap");
		Assert.Contains("texture levelImage", Host.run("key Escape"));
		Assert.Contains("texture splashScreenImage", Host.run("key Escape"));
		// On the home screen goBack calls Application.Quit, which shows up in the log.
		Assert.Contains("log: Quit", Host.run("key Escape"));
	}
	
	[Fact]
	public void setScreenWithAnUnknownNameOnlyPauses() {
		start();
		run("click PLAY", "click 1", "click Tap");
		GameObject.Find("Main Camera").SendMessage("setScreen", "noSuchScreen");
		Assert.Equal(0, Time.timeScale);
		Assert.True(GameMenu.paused);
		Assert.DoesNotContain("Button", Host.frame());
	}
}
