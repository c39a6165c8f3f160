using UnityEngine;

public class Spawner : MonoBehaviour {
	
	Transform myTransform;
	Transform player;

	public Transform[] spawnClasses;
	
	public int budget;
	public float spawnInterval;
	float nextSpawn;
	
	public PathNode[] firstNodes;
	
	float difficultyIncreaseFrequency;
	float nextDifficultyIncrease;
	public int difficulty = 0;
	
	void OnDrawGizmos() {
		Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
		Gizmos.DrawCube(transform.position, new Vector3(1,2,1));
		
		if (firstNodes.Length < 1) {
			return;
		}
		
		// draw lines to spawning areas
		Gizmos.color = Color.green;
		foreach (PathNode node in firstNodes) {
			Gizmos.DrawLine(transform.position, node.transform.position);
		}
	}

	void Start() {
		// Difficulty 0, 1 and 2 give 60, 40 and 20 seconds between difficulty steps.
		difficultyIncreaseFrequency = (3 - PlayerPrefs.GetInt("difficulty")) * 20;
		
		// levels need some difficulty tweaking for other areas
		if(Application.loadedLevelName == "Chateau") {
			// Applied before the difficulty scaling. On difficulty 2, Chateau ends with a third of
			// the set interval.
			spawnInterval -= spawnInterval / 2f;
		}
		
		// difficulty affects spawn stuff
		if (PlayerPrefs.GetInt("difficulty") == 2) {
			// Integer division: 10 becomes 12, and budgets below 4 are unchanged.
			budget += budget / 4;
			spawnInterval -= spawnInterval / 3f;
		}
		else if (PlayerPrefs.GetInt("difficulty") == 0) {
			budget -= budget / 4;
			spawnInterval += spawnInterval / 3f;
		}
		
		myTransform = transform;
		player = GameObject.FindGameObjectWithTag("Player").transform;
		
		// our next spawn will be the interval plus some randomness
		nextSpawn = Time.time + spawnInterval + spawnInterval * Random.value;
		
		// The first step always comes after 40 seconds. Later steps use
		// difficultyIncreaseFrequency.
		nextDifficultyIncrease = Time.time + 40;
	}
	
	Transform DetermineSpawnClass() {
		// Index 0 is the default class. With 25% chance, another class comes from index 1 up to
		// below the clamped difficulty. For example, difficulty 3 picks index 1 or 2.
		if (difficulty > 0 && Random.value > 0.75f) {
			int classesAvailable = Mathf.Clamp(difficulty, 0, spawnClasses.Length);
			return spawnClasses[Random.Range(1,classesAvailable)];
		}
		
		return spawnClasses[0];
	}
	
	void Update() {
		if (nextDifficultyIncrease < Time.time) {
			if (Random.value > 0.75f) {
				budget++;
			}
			difficulty++;
			nextDifficultyIncrease = Time.time + difficultyIncreaseFrequency;
		}
		
		// Each spawn uses one budget point. Spawning stops at zero until a difficulty step adds
		// more.
		if (budget > 0 && nextSpawn < Time.time) {
			
			Transform spawned = Instantiate(DetermineSpawnClass(), transform.position, transform.rotation) as Transform;
			
			Enemy enemy = spawned.GetComponent(typeof (Enemy)) as Enemy;
			
			enemy.mySpawner = this;
			enemy.player = player;
			
			// choose a random path to start with to give our enemy as several different options for reaching the player
			PathNode startNode = firstNodes[Random.Range(0, firstNodes.Length)];
			enemy.currentNode = startNode.transform;
			enemy.currentPathNode = startNode;
			
			// do the estimation calculation
			enemy.EstimateReachTime();
			
			budget--;
			
			nextSpawn = Time.time + spawnInterval + spawnInterval * Random.value;
		}
	}
}
