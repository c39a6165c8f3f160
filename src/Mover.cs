using UnityEngine;

public class Mover : MonoBehaviour {
	
	public float health = 100f;
	public float rotationSpeed;
	public Transform myTransform;
	public RaycastHit hit;
	
	void Awake() {
		myTransform = transform;
		OnAwake();
	}
	
	void Update() {
		OnUpdate();
	}
	
	public void Hurt(float damage) {
		health -= damage;
		OnHurt();
		if (health <= 0) {
			OnDeath();
		}
	}
	
	public virtual void OnAwake() {}
	public virtual void OnUpdate() {}
	public virtual void OnHurt() {}
	public virtual void OnDeath() {}
}
