using UnityEngine;

public class FlagTear : MonoBehaviour {
	
	public void Tear() {
		Destroy(gameObject);
	}
}
