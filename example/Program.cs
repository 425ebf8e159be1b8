// Example host: does Unity's part for the game. It builds the scenes of the build in code (0 Load,
// 1 menu, 2 level select, 3 options, 4 shop, 5..24 level1..level20), starts at scene 0 and reads
// commands from standard input, one a line:
//   click NAME   taps a scene object by name, or the GUI button drawn last frame by its texture's name
//   escape       presses the back key
// After each command it runs frames until no particle is left, then prints the status.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	static readonly string[] materials = { "WoodBoxMat", "BubbleBoxMat", "IceBoxMat", "StoneBoxMat" };

	public static void Main() {
		Start();
		Status();
		string line;
		while (!Player.quit && (line = Console.ReadLine()) != null) {
			if (line == "escape") Escape();
			else if (!line.StartsWith("click ") || !Click(line.Substring(6))) {
				Console.WriteLine("nothing to do for: " + line);
				continue;
			}
			if (!Player.quit) Status();
		}
	}

	public static void Start() {
		Player.scenes = new[] { "Load", "Menu", "LevelSelect", "Options", "Shop" }.Concat(Enumerable.Range(1, 20).Select(n => "level" + n)).ToArray();
		Player.build = Build;
		Player.quit = false;
		GameObject particle = Box("particle", 0, 0, .3f);
		particle.tag = "Particle";
		particle.AddComponent<Renderer>();
		foreach (Move mover in new Move[] { particle.AddComponent<MoveRight>(), particle.AddComponent<MoveLeft>(), particle.AddComponent<MoveUp>(), particle.AddComponent<MoveDown>() })
			mover.enabled = false;
		Resources.assets["Prefabs/particle"] = particle;
		Player.Load(0);
		Settle();
	}

	static GameObject Box(string name, float x, float y, float size) {
		GameObject box = new GameObject(name);
		box.transform.position = new Vector3(x, y, 0);
		box.transform.localScale = new Vector3(size, size, 1);
		box.AddComponent<Collider>();
		return box;
	}

	static void Build(int scene) {
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		if (scene == 0) {
			new GameObject("log").AddComponent<TextMesh>();
			new GameObject("Load").AddComponent<Load>();
			return;
		}
		camera.AddComponent<Buttons>();
		if (scene == 1) {
			Box("PlayButton", 0, 6, 1);
			Box("OptionsButton", 0, 4, 1);
			Box("ShopButton", 0, -4, 1);
			Box("Rating", 0, -6, 1);
		}
		// the level select's pages lie 9 units apart, each a collider at z = 1
		for (int page = 0; scene == 2 && page < 2; page++) {
			Box("Page" + page, 9 * page, 0, 1).transform.position.z = 1;
			Box("BackButton", 9 * page - 3, -7, 1);
			Box("ForwardButton", 9 * page + 3, -7, 1);
		}
		// levels 1 to 14 on the first page, 15 to 20 on the next
		for (int n = 1; scene == 2 && n <= 20; n++) {
			int k = n > 14 ? n - 15 : n - 1;
			Box("Level" + n, (n > 14 ? 9 : 0) + 2 * (k % 4) - 3, 6 - 2 * (k / 4), 1).AddComponent<Buttons>().levelNumber = n;
		}
		if (scene == 4) {
			Box("Buy", 0, 4, 1);
			Box("ShopBack", 0, -4, 1);
		}
		if (scene < Settings.firstLevelNum) return;
		camera.AddComponent<Main>().enabled = false;
		new GameObject("LevelFinish").AddComponent<LevelFinish>();
		new GameObject("Level_num").AddComponent<TextMesh>();
		new GameObject("Score_num").AddComponent<TextMesh>();
		new GameObject("Clicks_num").AddComponent<SpriteRenderer>();
		Box("Level_restart", -2, 6, 1);
		Box("Go_menu", 2, 6, 1);
		// four boxes in a row, a unit apart: levels 1, 5, 9, 13, 17 and 20 all wood; level 2 wood, bubble, ice, stone
		int rule = (scene - Settings.firstLevelNum) % 19;
		for (int i = 0; i < 4; i++) {
			GameObject box = Box("Box" + i, 2 * i - 3, -4, 1);
			box.tag = "MainBlock";
			box.AddComponent<Renderer>().sharedMaterial = new Material { name = materials[i * rule % 4] };
			box.AddComponent<BlockStats>();
			box.AddComponent<CollisionEnter>();
		}
	}

	public static void Settle() {
		for (int i = 0; i < 1000 && GameObject.FindGameObjectsWithTag("Particle").Length > 0; i++) Player.Frame();
		Player.Frame();
	}

	public static void Escape() {
		Player.Escape();
		Settle();
	}

	// taps the middle of the GUI button of that name, or else the first object of that name on the screen; false when there is none
	public static bool Click(string name) {
		Rect button;
		Vector3[] points = Player.objects.Where(o => o.name == name && o.collider != null).Select(o => Camera.main.WorldToScreenPoint(o.transform.position)).ToArray();
		if (GUI.buttons.TryGetValue(name, out button)) points = new[] { new Vector3(button.x + button.width / 2, Screen.height - button.y - button.height / 2, 0) };
		foreach (Vector3 point in points.Where(p => p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height).Take(1)) {
			Player.Tap(point);
			Settle();
			return true;
		}
		return false;
	}

	static void Status() {
		Console.WriteLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName + ", camera x " + Camera.main.transform.position.x);
		foreach (GameObject o in Player.objects) {
			TextMesh text = o.GetComponent<TextMesh>();
			BlockStats box = o.GetComponent<BlockStats>();
			if (text != null) Console.WriteLine("  " + o.name + ": " + text.text);
			if (box != null) Console.WriteLine("  " + o.name + ": HP " + box.HP + ", " + o.renderer.sharedMaterial.name);
		}
		if (Application.loadedLevel >= Settings.firstLevelNum)
			Console.WriteLine("  clicks left: " + global::Main.clicks + ", counter " + global::Main.currClicks.GetComponent<SpriteRenderer>().sprite.name);
		if (GUI.drawn.Count > 0) Console.WriteLine("  popup " + string.Join(", ", GUI.drawn) + ": " + string.Join(", ", GUI.buttons.Keys));
	}
}
