using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// one class: the tests share the engine's static state
public class GameTests {
	static Player Start(int difficulty = 1, int character = 0, int level = 1) {
		foreach (var (key, value) in new[] { ("difficulty", difficulty), ("character", character), ("enableShadows", difficulty), ("sensitivity", 2), ("fov", 60) }) PlayerPrefs.SetInt(key, value);
		Time.timeScale = 1;
		Host.Load(level);
		return Find<Player>();
	}
	static T Find<T>() => GameObject.scene.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
	static void Frames(int count, System.Func<bool> until = null) {
		for (int i = 0; i < count && until?.Invoke() != true; i++) Host.Frame();
	}
	static void Frame(string typed = "", int click = 0, KeyCode key = 0, int mouse = 0) {
		Input.inputString = typed;
		GUI.click = click;
		Input.keysDown.Add(key);
		Input.mouseX = Input.mouseY = mouse;
		Host.Frame();
	}

	[Fact]
	public void LevelStartsWithTheMenusSettings() {
		foreach (var (difficulty, character, level, health, strength, healing, budget, interval) in new[] { (2, 1, 2, 50f, 20f, 0.5f, 5, 2 - 2 / 3f), (0, 3, 1, 175, 10, 2.5f, 3, 4 + 4 / 3f) }) {
			Player p = Start(difficulty, character, level);
			Spawner s = Find<Spawner>();
			Assert.Equal((health, health, strength, healing, 2f, 60f, budget, interval, difficulty / 2),
				(p.maxHealth, p.health, p.strength, p.healthRestoreSpeed, p.rotationSpeed, p.camera.fieldOfView, s.budget, s.spawnInterval, (int)Find<Light>().shadows));
		}
	}

	[Fact]
	public void TypingShootsAndTrimsTheText() {
		Player p = Start(0);
		string file = System.AppContext.BaseDirectory + "Resources/text.txt", lines = File.ReadAllText(file);
		File.WriteAllText(file, "\r\nGo on, (now)!?'.\r\n");
		p.LoadAText();
		File.WriteAllText(file, lines);
		string text = "go on now";
		Frame("#");
		Assert.Equal((text, false), (p.text, p.gunshotSound.isPlaying));
		Frame(text.Remove(1));
		Frame(p.text.Remove(p.text.IndexOf(' ')));
		text = text.Substring(text.IndexOf(' ') + 1);
		Assert.Equal(("_" + text, true), (p.displayText, p.gunshotSound.isPlaying));
		Frame("_");
		Assert.Equal(text, p.text);
		Frame(text);
		Assert.NotEmpty(p.text);
	}

	[Fact]
	public void ShotsKillTheZombieInSightAndTearTheFlag() {
		Player p = Start();
		Frames(400, () => Find<Enemy>() != null);
		for (int i = 0; i < 3; i++) Frame(p.text.Remove(1));
		Assert.Null(Find<Enemy>());
		Assert.Equal(4, Find<Spawner>().budget);
		Assert.True(p.score > 10);
		Assert.InRange(p.coins, 2, 6);
		Input.mouseX = 9;
		Host.Frame();
		Frame(p.text.Remove(1));
		Assert.Null(Find<FlagTear>());
	}

	[Fact]
	public void MouseTurnsAndTiltsWithinTheClamp() {
		Player p = Start();
		foreach (var (mouse, x, y) in new[] { (1, 275f, 200f), (-1, 85, 0) }) {
			for (int i = 0; i < 100; i++) Frame(mouse: mouse);
			Assert.Equal((x, y), (p.cameraTransform.localEulerAngles.x, p.transform.localEulerAngles.y));
		}
	}

	[Fact]
	public void ZombiesSpawnWalkToThePlayerAndHurtIt() {
		Player p = Start(1, 2);
		Spawner s = Find<Spawner>();
		s.budget = 1;
		s.spawnInterval = 0.01f;
		Frames(2000, () => p.health < 100);
		Enemy e = Find<Enemy>();
		var frames = new System.Collections.Generic.HashSet<float>();
		Frames(19, () => frames.Add(e.renderer.material.mainTextureOffset.x) && false);
		Assert.Equal((1, p.transform, 2, 90f), (GameObject.scene.Count(g => g.name == "Zombie"), e.currentNode, frames.Count, p.health));
		Frames(3);
		for (int i = 0; i < 3; i++) Frame(p.text.Remove(1));
		Assert.Equal((80f, 10), (p.health, p.score));
		s.difficulty = s.budget = 40;
		Frames(99);
		Assert.Contains(GameObject.scene, g => g.name == "Runner");
	}

	[Fact]
	public void HurtFlashesAndHealsUpToTheMax() {
		Player p = Start();
		p.SendMessage("Hurt", 30f);
		Assert.Equal(1, p.damageScreenColor.a);
		Frames(20);
		Assert.Equal(71.5f, p.health, 2);
		Assert.True(p.damageScreenColor.a < 0.01f);
		Frames(400);
		Assert.Equal(100, p.health);
	}

	[Fact]
	public void DeathBanksCoinsAndTriesTheHighscore() {
		PlayerPrefs.SetInt("Highscore0_1", 0);
		PlayerPrefs.SetInt("Coins", 0);
		foreach (var (score, line, button) in new[] { (7, " NEW HIGHSCORE :D", 2), (5, "", 1) }) {
			Player p = Start();
			p.score = score;
			p.coins = 3;
			p.SendMessage("Hurt", 500f);
			Host.Frame();
			Assert.Equal((9 - 3 * button, 0f, 7, "Final Time: 0s  Final Score: " + score + line), (PlayerPrefs.GetInt("Coins"), Time.timeScale, PlayerPrefs.GetInt("Highscore0_1"), GUI.lines[0]));
			Frame("", button);
			Assert.Equal(button - 1, Application.levelToLoad);
		}
	}

	[Fact]
	public void EscapePausesAndTheButtonsResumeOrLeave() {
		Player p = Start();
		foreach (var (click, paused) in new[] { (0, true), (2, false), (0, true), (0, false), (0, true) }) {
			Frame("", click, click > 0 ? 0 : KeyCode.Escape);
			Assert.Equal((paused, paused, !paused), (p.paused, Time.timeScale == 0, Screen.lockCursor || click > 0));
		}
		Assert.Equal("Paused Game", GUI.lines[0]);
		Frame("", 1);
		Assert.Equal(0, Application.levelToLoad);
	}

	[Fact]
	public void F9SavesAScreenshot() {
		Start();
		Frame(key: KeyCode.F9);
		string file = "Screenshot_" + Mathf.RoundToInt(Time.time) + ".png";
		Assert.True(File.Exists(file));
		File.Delete(file);
	}

	[Fact]
	public void SpawnerDrawsItsGizmos() {
		Start();
		Host.Frame();
		Assert.Equal(new[] { "gizmo: cube at (0, 0, 35)", "gizmo: line from (0, 0, 35) to (0, 0, 20)" }, GUI.lines.TakeLast(2));
	}
}
