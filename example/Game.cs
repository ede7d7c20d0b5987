// The engine's part: lays out the levels and the GotPage resource in code, then runs frames on typed input.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Game {
	/// <summary>
	/// Name of the last level Step printed; it starts null, so the first loaded level is always
	/// printed.
	/// </summary>
	static string level;

	/// <summary>
	/// A level load is only queued and is carried out at the end of a frame, so this first Step is
	/// what builds the main menu.
	/// </summary>
	public static void Main() {
		Levels();
		Application.LoadLevel("mainmenu");
		Step();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Func<int, float> f = i => float.Parse(a[i]);
			// A missing or unparseable argument, an unknown enum name, a walk with no Player, or
			// an unknown command all reach the catch, which prints the line and runs no frame.
			try {
				switch (a[0]) {
				case "click": Input.mouseUp = new Vector2(f(1), f(2)); break;
				// Format: touch x y phase, then optionally dx dy for deltaPosition; without them
				// the delta is zero.
				case "touch": Input.touches = new[] { new Touch { position = new Vector2(f(1), f(2)), phase = Enum.Parse<TouchPhase>(a[3]), deltaPosition = a.Length > 4 ? new Vector2(f(4), f(5)) : new Vector2() } }; break;
				case "key": Input.keyDown = Enum.Parse<KeyCode>(a[1]); break;
				case "mouse": Input.axes["Mouse X"] = f(1); Input.axes["Mouse Y"] = f(2); break;
				case "walk": GameObject.Find("Player").transform.position = new Vector3(f(1), f(2), f(3)); break;
				case "wait":
					// Runs a frame every 20 ms of wall time until the seconds pass, so "wait 0"
					// runs none; continue skips the Step below.
					for (var end = DateTime.Now.AddSeconds(f(1)); DateTime.Now < end; Thread.Sleep(20)) { Step(); }
					continue;
				// Trim then Substring(5) drops "show ", so the rest, spaces included, is the name;
				// a bare "show" throws and is reported as unknown.
				case "show": Show(line.Trim().Substring(5)); continue;
				default: throw new FormatException();
				}
			} catch (Exception) { Console.WriteLine("unknown: " + line); continue; }
			// One frame per command, because Engine.Frame clears the input it has just used.
			Step();
		}
	}

	static void Step() {
		Engine.Frame();
		// Prints only on a change, so reloading the level already loaded prints nothing.
		if (level != Application.loadedLevelName) { Console.WriteLine("level " + (level = Application.loadedLevelName)); }
	}

	static void Show(string name) {
		var g = GameObject.Find(name);
		if (!g) { Console.WriteLine("no " + name); return; }
		var t = g.transform;
		Console.WriteLine($"{name} in {level}: position {t.position}, rotation {t.rotation.eulerAngles}, scale {t.localScale}");
		foreach (var c in g.GetComponents<Component>()) { Console.WriteLine($"  {c.GetType().Name} {Fields(c)}"); }
	}

	/// <summary>
	/// Floats get at most two decimals, so 0.16 stays 0.16 and 2 prints as 2; components and clips
	/// print by name, and motor movement settings are expanded through Fields.
	/// </summary>
	static string Text(object v) => v is float f ? f.ToString("0.##") : v is Component c ? c.gameObject.name : v is AudioClip a ? a.name
		: v is CharacterMotorMovement ? Fields(v) : "" + v;
	static string Fields(object v) => "(" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + " " + Text(f.GetValue(v)))) + ")";

	// The levels' objects, named as the scripts find them.
	public static void Levels() {
		// The GameObject constructor put it in the scene, so it is taken out again. It then lives
		// only as the template Resources.Load returns, and only copies of it run.
		var page = Make("GotPage", 0, 0, 0, 1, 1, typeof(GUIText), typeof(HideText));
		GameObject.scene.Remove(page);
		Resources.assets["GotPage"] = page;
		// Each level is an Action that Engine.Frame runs after destroying the previous scene.
		Application.levels["mainmenu"] = () => {
			Texture("New Game", 412, 400, typeof(NewGame));
			Texture("Credits", 412, 300, typeof(Credits));
			Texture("Loading", 412, 200).enabled = false;
		};
		Application.levels["credits"] = () => {
			var camera = Make("Camera", 0, 0, -10, 1, 1, typeof(Camera));
			var rig = Make("Rig", 0, 0, 0, 1, 1, typeof(ScrollCameraScript));
			camera.transform.parent = rig.transform;
			camera.tag = "MainCamera";
			rig.GetComponent<ScrollCameraScript>().mainCamera = camera.GetComponent<Camera>();
			Texture("Back", 20, 20, typeof(ReturnFromCredits));
		};
		Application.levels["gamescene"] = () => {
			var player = Make("Player", 0, 1, 0, 1, 2, typeof(CharacterController), typeof(CharacterMotor), typeof(AudioSource), typeof(HeartBeat), typeof(IphoneMouseLook), typeof(HUD));
			player.GetComponent<HeartBeat>().HeartBeatSound = new AudioClip { name = "heartbeat" };
			player.GetComponent<IphoneMouseLook>().axes = IphoneMouseLook.RotationAxes.MouseX;
			// Its position is set before the parent, so (0,0.6,0) becomes the offset, and the
			// camera sits at (0,1.6,0) above the Player's (0,1,0).
			var camera = Make("Camera", 0, 0.6f, 0, 1, 1, typeof(Camera), typeof(IphoneMouseLook));
			camera.transform.parent = player.transform;
			camera.tag = "MainCamera";
			camera.GetComponent<IphoneMouseLook>().axes = IphoneMouseLook.RotationAxes.MouseY;
			var slenderman = Make("Slenderman", 0, 1, 50, 1, 2, typeof(MeshRenderer), typeof(CharacterController), typeof(AudioSource), typeof(Slenderman));
			slenderman.GetComponent<Slenderman>().StaticSound = new AudioClip { name = "static" };
			Texture("Interference", 0, 0).enabled = false;
			for (int i = 1; i <= 8; i++) {
				// x is 50 for odd i and -50 for even. z is -50 when i % 4 is 0 or 1, else 50. So i
				// = 1 to 4 give the corners (50,-50), (-50,50), (50,50) and (-50,-50), and 5 to 8
				// repeat them.
				Make("SpawnPoint" + i, i % 2 * 100 - 50, 0, i % 4 / 2 * 100 - 50, 1, 1).tag = "SpawnPoint";
				// As triggers, the tapes get OnTriggerEnter from Engine.Frame when another
				// collider's box first overlaps theirs.
				Make("Tape" + i, 10 * i, 1, 30, 1, 1, typeof(Collider), typeof(MeshRenderer), typeof(Page)).GetComponent<Collider>().isTrigger = true;
			}
			foreach (var x in new[] { -20, 5, 150 }) { Make("Tree" + x, x, 3, 10, 2, 6, typeof(Collider), typeof(MeshRenderer), typeof(FacePlayer)); }
		};
	}

	/// <summary>
	/// width scales both x and z, and height scales y. Renderer and collider boxes come from the
	/// position and this scale.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, float width, float height, params Type[] components) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		g.transform.localScale = new Vector3(width, height, width);
		foreach (var c in components) { g.AddComponent(c); }
		return g;
	}

	static GUITexture Texture(string name, float x, float y, params Type[] components) {
		// GUITexture goes first in the list. The rect is always 200 by 60 pixels from (x, y), so
		// New Game covers x 412 to 612 and y 400 to 460.
		var texture = Make(name, 0, 0, 0, 1, 1, components.Prepend(typeof(GUITexture)).ToArray()).GetComponent<GUITexture>();
		texture.pixelInset = new Rect(x, y, 200, 60);
		return texture;
	}
}
