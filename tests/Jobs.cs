// A test for each of the game's jobs, through the example's levels, with the rules they rest on.
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share the engine's static state (scene, Input, Application, PlayerPrefs), which is why
/// parallel runs are disabled for the assembly.
/// </summary>
public class Jobs {
	StringWriter log = new StringWriter();

	/// <summary>
	/// Console output goes to this instance's writer, so a test can count printed lines such as
	/// sounds.
	/// </summary>
	public Jobs() { System.Console.SetOut(log); }

	/// <summary>
	/// The first frame only runs the queued load, because the scene was cleared. With frames = 2,
	/// the second frame runs Start and then one Update.
	/// </summary>
	static void Load(string level, int frames = 1) {
		GameObject.scene.Clear();
		Game.Levels();
		Application.LoadLevel(level);
		for (int i = 0; i < frames; i++) { Engine.Frame(); }
	}

	static Transform Find(string name) => GameObject.Find(name).transform;

	static void Click(float x, float y) {
		Input.mouseUp = new Vector2(x, y);
		Engine.Frame();
	}

	static void Touch(float x, float y, TouchPhase phase) {
		Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase, deltaPosition = new Vector2(10, -20) } };
		Engine.Frame();
	}

	/// <summary>
	/// Moves a private DateTime field back, so that much time seems to have passed without waiting.
	/// </summary>
	static void Back(object script, string field, double seconds) {
		var f = script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
		f.SetValue(script, ((System.DateTime)f.GetValue(script)).AddSeconds(-seconds));
	}

	[Fact]
	public void NewGameAndQuit() {
		Load("mainmenu");
		var loading = Find("Loading").GetComponent<GUITexture>();
		// x 300 misses New Game's rect (x 412 to 612), so Loading stays off. The next click lands
		// inside it.
		Click(300, 410);
		Assert.False(loading.enabled);
		Click(420, 410);
		// loading is the old, now destroyed object; its enabled field can still be read after the
		// load at the end of that frame.
		Assert.Equal((true, "gamescene"), (loading.enabled, Application.loadedLevelName));
		Load("mainmenu");
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		Assert.True(Application.quit);
	}

	[Fact]
	public void CreditsAndBack() {
		Load("mainmenu");
		// Inside the Credits rect, x 412 to 612 and y 300 to 360.
		Touch(420, 310, TouchPhase.Began);
		Assert.Equal("credits", Application.loadedLevelName);
		Click(30, 30);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void DragScrolls() {
		Load("credits");
		Touch(500, 500, TouchPhase.Moved);
		Assert.Equal(new Vector3(-1, 2, -10), Camera.main.transform.position);
	}

	[Fact]
	public void HudGoesBackToTheMenu() {
		Load("gamescene");
		Screen.lockCursor = false;
		// GUI.Button measures from the top, so y 718 becomes 768 - 718 = 50.
		Click(50, 718);
		Assert.Equal((true, "mainmenu"), (Screen.lockCursor, Application.loadedLevelName));
	}

	[Fact]
	public void MouseLook() {
		Load("gamescene");
		// Added before any Start has run, since Load ran only the frame that builds the level.
		var body = GameObject.Find("Player").AddComponent<Rigidbody>();
		Input.axes["Mouse X"] = 2;
		Input.axes["Mouse Y"] = 10;
		Engine.Frame();
		// Axes are cleared after every frame, so they are set again before each one.
		Input.axes["Mouse X"] = 2;
		Touch(900, 300, TouchPhase.Began);
		Input.axes["Mouse X"] = 2;
		Touch(100, 300, TouchPhase.Moved);
		Assert.Equal((true, new Vector3(-60, 30, 0)), (body.freezeRotation, Camera.main.transform.rotation.eulerAngles));
	}

	[Fact]
	public void TreesFaceTheNearPlayer() {
		Load("gamescene");
		Input.axes["Mouse X"] = 3;
		Engine.Frame();
		Transform near = Find("Tree5"), far = Find("Tree150");
		Assert.Equal((-6f, 45f, true), (near.localScale.y, near.rotation.eulerAngles.y, near.GetComponent<MeshRenderer>().enabled));
		Assert.Equal((new Vector3(2, 6, 0.00001f), false), (far.localScale, far.GetComponent<MeshRenderer>().enabled));
	}

	[Fact]
	public void HeartBeat() {
		Load("gamescene", 2);
		var beat = Find("Player").GetComponent<HeartBeat>();
		var duration = typeof(HeartBeat).GetMethod("GetDuration", BindingFlags.Instance | BindingFlags.NonPublic);
		// The Player stands at (0,1,0), so z is Slenderman's distance, paired with the expected
		// milliseconds.
		foreach (var (z, ms) in new[] { (41f, 2000), (19f, 500), (39f, 1000), (40f, 1500) }) {
			Find("Slenderman").position = new Vector3(0, 1, z);
			Assert.Equal(ms, duration.Invoke(beat, null));
		}
		// The last position, z 40, gives 1500 ms, so moving the last beat back 1.6 s passes it.
		Back(beat, "lastHeartBeat", 1.6);
		Engine.Frame();
		Object.Destroy(GameObject.Find("Slenderman"));
		Back(beat, "lastHeartBeat", 3);
		Engine.Frame();
		// Splitting gives one more part than matches, so 2 means exactly one heartbeat was
		// printed.
		Assert.Equal(2, log.ToString().Split("heartbeat").Length);
	}

	[Fact]
	public void Tapes() {
		Load("gamescene", 2);
		Find("Slenderman").position = Find("Tape2").position;
		Find("Player").position = Find("Tape1").position;
		Engine.Frame();
		Assert.Equal("You found a tape (1/8)", GameObject.Find("GotPage").GetComponent<GUIText>().text);
		// The bool conversion gives false for an object that was destroyed or is missing.
		Assert.Equal((false, true), ((bool)GameObject.Find("Tape1"), (bool)GameObject.Find("Tape2")));
		PlayerPrefs.SetInt("numPages", 7);
		Find("Player").position = Find("Tape3").position;
		Engine.Frame();
		// The last object in the scene is the newest one, made during that frame.
		Assert.Equal("Slenderman retreats from your mind", GameObject.scene[^1].GetComponent<GUIText>().text);
		Assert.False(GameObject.Find("Slenderman"));
	}

	[Fact]
	public void MessagesFade() {
		Load("mainmenu");
		// The copies carry the template's public fields; the template itself is not in the scene
		// and never runs.
		var old = (GameObject)Object.Instantiate(Resources.Load("GotPage"));
		var young = (GameObject)Object.Instantiate(Resources.Load("GotPage"));
		Back(old.GetComponent<HideText>(), "spawnTime", 6.5);
		Engine.Frame();
		Assert.Equal((false, true), ((bool)old, (bool)young));
	}

	[Fact]
	public void SlendermanStartsAtASpawnPointAndClosesIn() {
		Load("gamescene", 2);
		var slenderman = Find("Slenderman");
		// Spawn points lie at x of plus or minus 50, so Ceil(Abs(x)) is 50 for any x with
		// magnitude above 49 and up to 50.
		Assert.Equal(50, Mathf.Ceil(Mathf.Abs(slenderman.position.x)));
		var interference = Find("Interference").GetComponent<GUITexture>();
		var motor = Find("Player").GetComponent<CharacterMotor>();
		// Seen at first, then the Player turns away.
		foreach (var (z, moved, alpha, on, speed, free) in new[] { (8f, 0f, 0.16f, true, 2f, true), (4f, 0f, 0.25f, true, 5f, false), (30f, 0.08f, 0.25f, false, 5f, false) }) {
			slenderman.position = new Vector3(0, 1, z);
			Engine.Frame();
			// Turned only after each frame, so the next frame has the Player facing away.
			Find("Player").localEulerAngles = new Vector3(0, 180, 0);
			Assert.Equal((z - moved, 180f, alpha, on, on, speed, free), (slenderman.position.z, slenderman.rotation.eulerAngles.y, interference.color.a, interference.enabled, slenderman.GetComponent<AudioSource>().isPlaying, motor.movement.maxForwardSpeed, motor.enabled));
		}
		// One more part than matches, so "static" was printed exactly once over the three frames.
		Assert.Equal(2, log.ToString().Split("static").Length);
	}

	[Fact]
	public void VisibleInFrontNotBehind() {
		Load("gamescene");
		foreach (var (x, z, seen) in new[] { (5f, 12f, true), (0f, -30f, false) }) {
			Find("Slenderman").position = new Vector3(x, 1, z);
			Assert.Equal(seen, Find("Slenderman").GetComponent<Renderer>().IsVisibleFrom(Camera.main));
		}
	}

	[Fact]
	public void ATreeJustAheadEndsSlendermansFrame() {
		Load("gamescene", 2);
		var speeds = Find("Player").GetComponent<CharacterMotor>().movement;
		Find("Player").position = new Vector3(0, 1, 20);
		Find("Slenderman").position = new Vector3(5, 1, 50);
		foreach (var (x, speed) in new[] { (5f, 0f), (8f, 5f) }) {
			speeds.maxForwardSpeed = 0;
			Find("Tree5").position = new Vector3(x, 3, 49.5f);
			Engine.Frame();
			Assert.Equal(speed, speeds.maxForwardSpeed);
		}
	}
}
