// A plain stand-in for the Unity engine, not Unity itself: only the members that the project's
// scripts call, so that they build and run under the example host (example/Program.cs). It draws
// nothing: IMGUI records each control drawn, and clicks, keys and tilt come from the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Engine state lives in static fields that the host sets and clears each frame, such as the
	/// scene list, the key sets, the click and the slide. The scripts read and change that state
	/// through these members.
	/// </summary>
	public enum KeyCode { Backspace, Escape, O, P, UpArrow, DownArrow, LeftArrow, RightArrow }
	
	public struct Vector3 {
		public float x, y, z;
		/// <summary>
		/// This is a writable static field here, while in Unity zero is a read-only static
		/// property.
		/// </summary>
		public static Vector3 zero = new Vector3(0,0,0);
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}
	
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
	
	public class Texture2D { public string name; }
	public class GUIStyle { public string name; }
	public class GUISkin { }
	public class GUILayoutOption { }
	public class Transform { public Vector3 position, localScale = new Vector3(1,1,1); }
	
	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}
	public class MonoBehaviour : Component { }
	public class Collider : Component { }
	public class GUITexture : Component {
		public Texture2D texture;
		public Rect pixelInset;
	}
	public class Rigidbody : Component {
		public Vector3 velocity;
		// A force of mass 1 over one physics step of 0.02 seconds.
		public void AddForce(Vector3 force) { velocity = velocity + force * 0.02f; }
	}
	
	public class GameObject {
		// The loaded scene.
		public static List<GameObject> scene = new List<GameObject>();
		public string name;
		public Transform transform = new Transform();
		public List<Component> components = new List<Component>();
		
		public GameObject(string name) {
			this.name = name;
			scene.Add(this);
		}
		
		public static GameObject Find(string name) { return scene.Find(o => o.name == name); }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		
		// Calls the method on each script of this object, with the argument when one is given.
		public void SendMessage(string method, object arg = null) {
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>()) {
				MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (m != null) {
					m.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { arg });
					received = true;
				}
			}
			if (!received) {
				Debug.Log("SendMessage " + method + " has no receiver!");
			}
		}
		
		// The scene has no children, so a broadcast reaches this object alone.
		public void BroadcastMessage(string method, object arg = null) { SendMessage(method, arg); }
	}
	
	public static class Time { public static float timeScale = 1; }
	/// <summary>
	/// These are fixed values here, whereas Unity reports the size of the actual screen or window.
	/// </summary>
	public static class Screen { public static int width = 1280, height = 720; }
	
	public static class Debug {
		public static List<string> logged = new List<string>();
		public static void Log(object message) { logged.Add(message.ToString()); }
	}
	
	public static class Application {
		public static bool hasQuit;
		/// <summary>
		/// Only logs the address, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Only logs and raises hasQuit, which the host's loop checks, while Unity ends the player
		/// itself.
		/// </summary>
		public static void Quit() {
			Debug.Log("Quit");
			hasQuit = true;
		}
	}
	
	public static class Input {
		public static Vector3 acceleration;
		public static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	}
	
	public class Event {
		public static Event current = new Event();
		public bool isKey;
	}
	
	// Kept in a file, one key and value a line, and read back on the next start.
	public static class PlayerPrefs {
		public static string path = "playerprefs.txt";
		static string loadedPath;
		static Dictionary<string, string> values;
		
		static Dictionary<string, string> all() {
			if (loadedPath != path) {
				loadedPath = path;
				values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return values;
		}
		
		public static string GetString(string key) { return all().TryGetValue(key, out string v) ? v : ""; }
		public static int GetInt(string key) { return int.TryParse(GetString(key), out int v) ? v : 0; }
		public static void SetString(string key, string value) { all()[key] = value; }
		public static void SetInt(string key, int value) { all()[key] = value.ToString(); }
		public static void Save() { File.WriteAllLines(path, all().Select(p => p.Key + "\t" + p.Value)); }
	}
	
	public static class GUI {
		public static GUISkin skin;
		// What this frame drew, one control a line, and the host's input for this frame.
		public static List<string> drawn = new List<string>();
		public static string click;
		public static float? slide;
		
		public static void draw(string kind, string text, string detail) {
			drawn.Add(kind + " \"" + text.Replace("\n", "\\n") + "\" " + detail);
		}
		
		// A click goes to the first button whose caption starts with it, or, where the caption is
		// empty, whose style has its name.
		public static bool clicked(string text, GUIStyle style) {
			bool hit = click != null && (text != "" ? text.StartsWith(click) : style != null && style.name == click);
			if (hit) {
				click = null;
			}
			return hit;
		}
		
		public static bool Button(Rect position, string text, GUIStyle style = null) {
			draw("Button", text, style?.name);
			return clicked(text, style);
		}
		public static void Label(Rect position, string text, GUIStyle style) { draw("Label", text, style?.name); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { draw("Group", text, style?.name); }
		public static void EndGroup() { }
	}
	
	public static class GUILayout {
		/// <summary>
		/// These layout calls do nothing here and Width returns an empty option, so no control is
		/// placed or sized, unlike Unity, which arranges the controls inside the area.
		/// </summary>
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static bool Button(string text, GUIStyle style) { return GUI.Button(new Rect(), text, style); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(new Rect(), text, style); }
		
		public static bool Toggle(bool value, string text) {
			value ^= GUI.clicked(text, null);
			GUI.draw("Toggle", text, value ? "on" : "off");
			return value;
		}
		
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			value = Math.Clamp(GUI.slide ?? value, leftValue, rightValue);
			GUI.slide = null;
			GUI.draw("Slider", "", value.ToString());
			return value;
		}
	}
}
