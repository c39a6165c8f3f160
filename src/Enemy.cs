using UnityEngine;

public class Enemy : Mover {
	
	public Spawner mySpawner;
	public Transform player;
	public Transform currentNode;
	public PathNode currentPathNode;
	
	public float speed = 1.5f;
	public float damage = 10f;
	public float attackInterval = 1f;
	public int baseScore = 10;
	
	float reachTime;
	float nextAttack;
	
	public void EstimateReachTime() {
		float distance = 0;
		Vector3 last = myTransform.position;
		for (PathNode node = currentPathNode; node != null; node = node.nextNodes.Length > 0 ? node.nextNodes[0] : null) {
			distance += (node.transform.position - last).magnitude;
			last = node.transform.position;
		}
		reachTime = Time.time + (distance + (player.position - last).magnitude) / speed;
	}
	
	public override void OnUpdate() {
		Vector3 toNode = currentNode.position - myTransform.position;
		float step = speed * Time.deltaTime;
		if (currentNode == player && toNode.magnitude <= 1.5f) {
			if (Time.time >= nextAttack) {
				player.SendMessage("Hurt", damage);
				nextAttack = Time.time + attackInterval;
			}
		}
		else if (toNode.magnitude <= step) {
			// there: on to a random next node, or to the player
			if (currentPathNode.nextNodes.Length > 0) {
				currentPathNode = currentPathNode.nextNodes[Random.Range(0, currentPathNode.nextNodes.Length)];
				currentNode = currentPathNode.transform;
			}
			else {
				currentNode = player;
			}
		}
		else {
			myTransform.position += toNode * (step / toNode.magnitude);
		}
	}
	
	public override void OnDeath() {
		Player p = player.GetComponent<Player>();
		p.AddScore(baseScore + System.Math.Max(0, Mathf.FloorToInt(reachTime - Time.time)));
		p.AddCoins();
		mySpawner.budget++;
		Destroy(gameObject);
	}
}
