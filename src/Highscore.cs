using UnityEngine;

public class Highscore : MonoBehaviour {
	
	public bool TryAddScore(int score, string name, int difficulty, int level) {
		string key = "Highscore" + level + "_" + difficulty;
		if (score <= PlayerPrefs.GetInt(key)) {
			return false;
		}
		PlayerPrefs.SetInt(key, score);
		PlayerPrefs.SetString(key + "Name", name);
		return true;
	}
}
