/*
 * Runs a typing shooter: a random line from the "text" resource is shown, and each frame whose
 * typed input matches the start of that line fires a raycast shot and cuts the typed characters
 * off, loading a new line once it is used up. OnAwake reads PlayerPrefs for look speed, field of
 * view, difficulty and character, which set health, regeneration and strength. OnUpdate handles
 * pause, mouse look, healing and typing only while Time.timeScale is nonzero. OnDeath freezes
 * time, banks coins and records a highscore once. OnGUI picks the pause, HUD or death screen from
 * the paused and isDead flags, over a fading damage overlay.
 */
using UnityEngine;

public class Player : Mover {
	
	public Transform cameraTransform;
	public Camera camera;
	public float lookSpeed;
	public float strength = 10;
	public LayerMask enemyLayers;
	public LayerMask dynamicLayers;
	public float maxHealth = 100f;
	public string text;
	public string displayText;
	
	public GUISkin guiSkin;
	
	private float inputHor;
	private float inputVert;
	private float inputWalk;
	
	public float healthRestoreSpeed;
	public Texture2D crossair;
	
	public float startTime;
	public int score;
	public int finalTime;
	public bool isDead;
	public AudioSource gunshotSound;
	
	public bool paused = false;
	public int coins;
	
	bool madeHighscore;
	
	public Texture2D damageScreenTexture;
	public Color damageScreenColor;
	
	public void LoadAText() {
		// load a text
		TextAsset txt = Resources.Load("text") as TextAsset;
		string s = txt.text;
		// Splitting on both '\r' and '\n' with empty entries removed makes each non-blank line one
		// candidate, for CRLF or LF files alike.
		string[] array = s.Split(new[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);

		// get a random element of the array
		text = array[Random.Range(0,array.Length)];
		text = text.ToLower();
		
		// if difficulty is super easy, remove punctuation
		if (PlayerPrefs.GetInt("difficulty") == 0) {
			text = text.Replace(",", string.Empty);
			text = text.Replace(".", string.Empty);
			text = text.Replace("?", string.Empty);
			text = text.Replace("!", string.Empty);
			text = text.Replace("'", string.Empty);
		}
		
		// Parentheses are stripped on every difficulty, unlike the punctuation above.
		text = text.Replace("(", string.Empty);
		text = text.Replace(")", string.Empty);
		
		// set visible text
		displayText = text;
	}
	
	public override void OnAwake() {
		rotationSpeed = PlayerPrefs.GetFloat("sensitivity");
		camera.fieldOfView = PlayerPrefs.GetInt("fov");
		
		LoadAText();
		
		startTime = Time.time;
		
		// modify the health restoration speed to compensate for a slightly different health system
		if (PlayerPrefs.GetInt("difficulty") == 2) {
			// This runs before the character branches, so characters 0 and 3 replace the scaled
			// value outright, character 2 zeroes it, and only character 1 keeps it.
			healthRestoreSpeed /= 6f;
		}
		
		if (PlayerPrefs.GetInt("character") == 0) {
			healthRestoreSpeed = 1.5f;
		}
		if (PlayerPrefs.GetInt("character") == 1) {
			maxHealth /= 2f;
			strength *= 2f;
		}
		if (PlayerPrefs.GetInt("character") == 2) {
			healthRestoreSpeed = 0;
		}
		if (PlayerPrefs.GetInt("character") == 3) {
			healthRestoreSpeed  = 2.5f;
			// Adds three quarters of the current maximum, so 100 becomes 175.
			maxHealth += maxHealth/4 * 3;
		}
		
		// Assigned after the character changes so the player starts full at the adjusted cap.
		health = maxHealth;
	}
	
	public override void OnHurt() {
		// OnUpdate lerps this alpha back toward zero, so each hit gives a flash that fades.
		damageScreenColor.a = 1f;
	}
	
	public override void OnDeath() {
		// The isDead guard keeps coins and the highscore from being counted twice if OnDeath runs
		// again.
		if (! isDead) {
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + coins);
			
			isDead = true;
			// Floored whole seconds: 63.8 seconds alive gives 63.
			finalTime = Mathf.FloorToInt(Time.time - startTime);
			
			// stop time
			Time.timeScale = 0;
			
			// check if highscore
			int level = 0;
		// Any scene name other than these two keeps level 0, the same as Backalley.
		switch (Application.loadedLevelName) {
				case "Backalley" : level = 0; break;
				case "Chateau" : level = 1; break;
			}
			madeHighscore = GetComponent<Highscore>().TryAddScore(score, PlayerPrefs.GetString("PlayerName"), PlayerPrefs.GetInt("difficulty"), level);
		}
	}
	
	private void Fire() {
		// Screen centre, where DrawHUD draws the crosshair.
		Ray ray = camera.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2, 0));
		
		// Enemies within 100 units take priority, and dynamic layers are tested only when no enemy
		// is hit.
		if (Physics.Raycast(ray, out hit, 100, enemyLayers)) {
			hit.transform.SendMessage("Hurt", strength);
		}
		else if (Physics.Raycast(ray, out hit, 100, dynamicLayers)) {
			FlagTear tear = hit.transform.GetComponent(typeof(FlagTear)) as FlagTear;
			tear.Tear();
		}

		// play the gunshot sound
		gunshotSound.Play();
	}
	
	public void AddScore(int added) {
		score += added;
	}
	
	public void AddCoins() {
		// The integer Random.Range excludes 4, giving 1 to 3, so on difficulty 2 a pickup adds 3,
		// 6 or 9 coins.
		coins += Random.Range(1,4) * (PlayerPrefs.GetInt("difficulty") + 1);
	}
	
	public override void OnUpdate() {
		
		// take screenshot
		if (Input.GetKeyDown(KeyCode.F9)) {
			// The second argument renders the screenshot at four times the screen resolution.
			Application.CaptureScreenshot("Screenshot_" + Mathf.RoundToInt(Time.time).ToString() + ".png", 4);
		}
		
		// pause / back
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!paused) {
				paused = true;
				Time.timeScale = 0f;
			}
			else {
				paused = false;
				Time.timeScale = 1f;
			}
		}
		
		// allow accessing the cursor when paused for options and stuff
		Screen.lockCursor = Time.timeScale == 0 ? false : true;

		// Look, healing and typing are skipped while frozen, so the death screen ignores typed
		// keys.
		if (Time.timeScale == 0f) {
			return;
		}
		
		inputHor = Input.GetAxisRaw("Mouse X");
		inputVert = Input.GetAxisRaw("Mouse Y");
		
		myTransform.Rotate(Vector3.up * inputHor * rotationSpeed);
		
		Vector3 newCamRot = cameraTransform.localEulerAngles;
		newCamRot.x -= inputVert * rotationSpeed;
		// localEulerAngles reports 0 to 360, so ClampAngle works on that wrapped range.
		newCamRot.x = ClampAngle(newCamRot.x);
		cameraTransform.localEulerAngles = newCamRot;
		
		// heal the player
		health += healthRestoreSpeed * Time.deltaTime;
		health = Mathf.Clamp(health, 0, maxHealth);
		
		// check for typing
		if (string.Compare(Input.inputString, string.Empty) != 0 && text.StartsWith(Input.inputString)
		|| Input.inputString.CompareTo("_") == 0 && text.StartsWith(" ")
		|| Input.inputString.CompareTo(" ") == 0 && text.StartsWith("_")) {
			
			// fire
			Fire();
			
			// trim text and display text
			text = text.Substring(Input.inputString.Length);
			// text has already been cut by the typed string's length. A leading space is shown as
			// '_' so it can be seen, and the check above lets '_' and ' ' stand for each other.
			// Example: "a cat" after typing "a" displays "_cat".
			displayText = text;
			if (displayText.StartsWith(" ")) {
				string afterSpace = displayText.Substring(1);
				displayText = "_" + afterSpace;
			}
			
			// A used-up line is replaced at once, so typing never stalls.
			if (text.CompareTo(string.Empty) == 0) {
				LoadAText();
			}
		}
		
		// update the damage screen effect
		damageScreenColor.a = Mathf.Lerp(damageScreenColor.a, 0f, Time.deltaTime * 8);
	}
	
	void DrawHUD() {
		
		GUI.skin = guiSkin;
		
		float centerPos = Screen.width / 8;
		
		GUI.Box(new Rect(Screen.width/2 - 32, Screen.height/2 + 64, Screen.width/2, 48), string.Empty);
		GUI.Label(new Rect(Screen.width/2 - 32, Screen.height/2 + 64, Screen.width/2, 64), displayText);
		// Time survived is computed live from startTime, not from finalTime.
		GUI.Label(new Rect(8,Screen.height-128,600,128), "Health: " + Mathf.RoundToInt(health).ToString() + "\nTime Survived: " + Mathf.FloorToInt(Time.time - startTime).ToString() + "s");
		GUI.Label(new Rect(Screen.width-608,Screen.height-128,600,128), "Score: " + score.ToString() + "\nCoins: " + coins.ToString(), GUI.skin.GetStyle("hudscores"));
		
		GUI.DrawTexture(new Rect(Screen.width/2-12, Screen.height/2-12, 24, 24), crossair);
	}
	
	void DrawDeathScreen() {
		string displayString = "Final Time: " + finalTime.ToString() + "s  Final Score: " + score.ToString();
		if (madeHighscore) {
			displayString += " NEW HIGHSCORE :D";
		}
		
		GUI.Box(new Rect(Screen.width / 2 - 200, Screen.height /2 - 64, 400, 128), displayString);

		if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height/2 - 48, 100, 96), "To Menu")) {
			
			// unfreeze time so as to allow the button to be used. DON'T ADD ANYTHING ABOVE THIS!!!
			Time.timeScale = 1f;
			
			// Time.timeScale persists across scene loads, so it is reset before loading or the
			// menu would open frozen.
			Application.LoadLevel(0);
		}
		
		if (GUI.Button(new Rect(Screen.width / 2, Screen.height/2 - 48, 100, 96), "Retry")) {
			// unfreeze time so as to allow the button to be used. DON'T ADD ANYTHING ABOVE THIS!!!
			Time.timeScale = 1f;
			
			// Reloads the current scene, with a fresh startTime and score.
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	void DrawPauseScreen() {
		
		GUI.Box(new Rect(Screen.width / 2 - 200, Screen.height /2 - 64, 400, 128), "Paused Game");

		if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height/2 - 48, 100, 96), "To Menu")) {
			// unfreeze time so as to allow the button to be used. DON'T ADD ANYTHING ABOVE THIS!!!
			Time.timeScale = 1f;
			
			Application.LoadLevel(0);
		}
		
		if (GUI.Button(new Rect(Screen.width / 2, Screen.height/2 - 48, 100, 96), "Continue")) {
			// unfreeze time so as to allow the button to be used. DON'T ADD ANYTHING ABOVE THIS!!!
			Time.timeScale = 1f;
			
			// Clearing paused makes OnGUI fall back to the HUD or death screen.
			paused = false;
		}
	}
	
	void OnGUI() {
		// damage screen
		GUI.color = damageScreenColor;
		// Tinted by damageScreenColor, so alpha 0 leaves it invisible. The colour is reset
		// afterwards so later widgets are not tinted.
		GUI.DrawTexture (new Rect (0,0, Screen.width, Screen.height), damageScreenTexture);
		GUI.color = Color.white;
		
		// Pause is checked first, so it is drawn even after death.
		if (paused) {
			DrawPauseScreen();
		} else if (! isDead) {
			DrawHUD();
		}
		else {
			DrawDeathScreen();
		}
	}
	
	float ClampAngle(float angle) {
		// Pitch below 180 looks down and is held at 85 or less. Pitch above 180 looks up and is
		// held at 275 or more, so 250 becomes 275 while 300 is unchanged.
		if (angle < 180) {
			angle = Mathf.Clamp (angle, -1, 85);
		}
		if (angle > 180) {
			angle = Mathf.Clamp (angle, 275, 361);
		}
		
		return angle;
	}
}
