// The host, doing the Unity engine's part: it builds a level, runs it frame by frame and shows what the game draws.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Host {
	// the command line stands for the main menu
	public static void Main(string[] args) {
		PlayerPrefs.SetString("sensitivity", "2");
		PlayerPrefs.SetString("fov", "60");
		Application.levelToLoad = 1;
		foreach (string arg in args) {
			string[] pair = arg.Split('=', 2);
			if (pair.Length == 2) PlayerPrefs.SetString(pair[0], pair[1]);
			else if (arg == "Chateau") Application.levelToLoad = 2;
		}
		while (Application.levelToLoad != 0) {
			if (Application.levelToLoad > 0) Load(Application.levelToLoad);
			while (Console.KeyAvailable && Input.inputString == "") {
				ConsoleKeyInfo k = Console.ReadKey(true);
				if (k.Key is ConsoleKey.Escape or ConsoleKey.F9) Input.keysDown.Add((KeyCode)k.Key);
				else if (k.Key is ConsoleKey.LeftArrow or ConsoleKey.RightArrow) Input.mouseX = k.Key == ConsoleKey.RightArrow ? 1 : -1;
				else if (k.Key is ConsoleKey.UpArrow or ConsoleKey.DownArrow) Input.mouseY = k.Key == ConsoleKey.UpArrow ? 1 : -1;
				else if (GUI.buttons > 0 && char.IsDigit(k.KeyChar)) GUI.click = k.KeyChar - '0';
				else if (!char.IsControl(k.KeyChar)) Input.inputString += k.KeyChar;
			}
			Frame();
			Console.Clear();
			Console.WriteLine(string.Join("\n", GUI.lines));
			foreach (GameObject g in GameObject.scene.Where(g => g.transform.renderer != null)) {
				Console.WriteLine($"{g.name} {g.transform.position.z:F1}m ahead, frame {g.transform.renderer.material.mainTextureOffset.x * 2}");
			}
			Thread.Sleep(50);
		}
	}

	static Transform Zombie(string name, float speed) => new GameObject(name, default, new Enemy { speed = speed, health = 30 }, new Renderer(), new ZombieAnimator { speed = 0.4f }) { layer = 8 }.transform;

	static void Send(string message) {
		foreach (GameObject g in GameObject.scene.ToArray()) g.SendMessage(message);
	}

	public static void Load(int level) {
		Application.loadedLevel = level;
		Application.loadedLevelName = level == 2 ? "Chateau" : "Backalley";
		Application.levelToLoad = -1;
		Player player = new() { guiSkin = new GUISkin(), enemyLayers = 1 << 8, dynamicLayers = 1 << 9, healthRestoreSpeed = 3 };
		// the zombies come along the line of sight; the flag stands off it
		PathNode near = new(), far = new() { nextNodes = new[] { near } };
		Spawner spawner = new() { budget = 4, spawnInterval = 4, firstNodes = new[] { far }, spawnClasses = new[] { Zombie("Zombie", 1.5f), Zombie("Runner", 3) } };
		GameObject.scene = new() { new GameObject("Light", default, new Light(), new ShadowEnabler()),
			new GameObject("Player", default, player, player.camera = new Camera(), player.gunshotSound = new AudioSource(), new Highscore()) { tag = "Player" },
			new GameObject("Flag", new(4, 0, 12), new FlagTear(), new Renderer()) { layer = 9 },
			new GameObject("Node", new(0, 0, 20), far), new GameObject("Node", new(0, 0, 3), near), new GameObject("Spawner", new(0, 0, 35), spawner) };
		player.cameraTransform = player.transform;
		Send("Awake");
		Send("Start");
	}

	public static void Frame() {
		Time.deltaTime = 0.05f * Time.timeScale;
		Time.time += Time.deltaTime;
		Send("Update");
		GUI.lines.Clear();
		GUI.buttons = 0;
		Send("OnGUI");
		Send("OnDrawGizmos");
		GUI.click = 0;
		Input.inputString = "";
		Input.keysDown.Clear();
		Input.mouseX = Input.mouseY = 0;
	}
}
