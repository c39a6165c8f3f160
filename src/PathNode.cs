using UnityEngine;

public class PathNode : MonoBehaviour {
	
	// none at the node nearest the player
	public PathNode[] nextNodes = new PathNode[0];
}
