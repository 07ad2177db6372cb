// The example host: a stand-in for the Unity player, not part of the game. It loads the scene that
// the scripts find by name, runs the frames and takes one typed command a line (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host {
	static bool goal;
	
	static void call(string method) {
		foreach (MonoBehaviour script in GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList()) {
			script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(script, null);
		}
	}
	
	// A new start of the game: the scene, the inspector's fields and each script's Start.
	public static void load() {
		GameObject.scene.Clear();
		GameMenu.history.Clear();
		board.level = -1;
		Time.timeScale = 1;
		Application.hasQuit = false;
		
		new GameObject("guiTexture").AddComponent<GUITexture>();
		new GameObject("levelTexture").AddComponent<GUITexture>();
		new GameObject("GameObject").AddComponent<board>();
		GameObject sphere = new GameObject("Sphere");
		sphere.AddComponent<Rigidbody>();
		sphere.AddComponent<ball>();
		new GameObject("Goal").AddComponent<Collider>();
		GameMenu menu = new GameObject("Main Camera").AddComponent<GameMenu>();
		
		// Each texture a blank placeholder, each style named after its field.
		foreach (FieldInfo f in typeof(GameMenu).GetFields()) {
			if (f.FieldType == typeof(Texture2D)) {
				f.SetValue(menu, new Texture2D { name = f.Name });
			} else if (f.FieldType == typeof(GUIStyle)) {
				f.SetValue(menu, new GUIStyle { name = f.Name });
			}
		}
		
		call("Start");
	}
	
	// One frame: the scripts' FixedUpdate and the physics step while the game runs, then OnGUI.
	// Returns what it drew and the state after it.
	public static string frame() {
		GUI.drawn.Clear();
		
		if (Time.timeScale > 0) {
			call("FixedUpdate");
			foreach (GameObject o in GameObject.scene.Where(o => o.rigidbody != null)) {
				o.transform.position = o.transform.position + o.rigidbody.velocity * 0.02f * Time.timeScale;
			}
			if (goal) {
				GameObject.Find("Sphere").SendMessage("OnTriggerEnter", GameObject.Find("Goal").GetComponent<Collider>());
			}
		}
		call("OnGUI");
		
		// A key is held for one frame and released on the next; the rest of the input is spent.
		Input.up = Input.held;
		Input.held = new HashSet<KeyCode>();
		Input.down.Clear();
		Event.current.isKey = false;
		GUI.click = null;
		GUI.slide = null;
		goal = false;
		
		return string.Join("\n", GUI.drawn.Concat(new[] {
			"timeScale " + Time.timeScale + ", level " + board.level
				+ ", texture " + (GameObject.Find("guiTexture").guiTexture.texture?.name ?? "none")
				+ ", ball " + GameObject.Find("Sphere").transform.position
		}).Concat(Debug.logged.Select(l => "log: " + l))) + "\n";
	}
	
	// click NAME, slide N, key NAME, tilt X Y Z, goal: the frame with that input and one more.
	public static string run(string line) {
		string[] w = line.Split(' ');
		switch (w[0]) {
			case "click":
				GUI.click = line.Substring(6);
				break;
			case "slide":
				GUI.slide = float.Parse(w[1]);
				break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(w[1]);
				Input.held.Add(key);
				Input.down.Add(key);
				Event.current.isKey = true;
				break;
			case "tilt":
				Input.acceleration = new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
				break;
			case "goal":
				goal = true;
				break;
			default:
				return "commands: click NAME, slide N, key NAME, tilt X Y Z, goal, quit\n";
		}
		Debug.logged.Clear();
		frame();
		return frame();
	}
	
	static void Main() {
		load();
		Console.Write(frame());
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null && line != "quit") {
			try {
				Console.Write(run(line));
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}
	}
}
