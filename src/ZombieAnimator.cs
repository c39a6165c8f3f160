/*
 * Every speed seconds, flips the material's x texture offset between 0 and 0.5, so two halves of
 * one texture alternate as animation frames.
 */
using UnityEngine;

public class ZombieAnimator : MonoBehaviour {
	
	public float speed;
	float nextFrame;
	
	void Update() {
		
		if (Time.time > nextFrame) {
			nextFrame = Time.time + speed;
			
			Vector2 offset = renderer.material.mainTextureOffset;
			if (offset.x == 0.0f) {
				offset.x = 0.5f;
			}
			else {
				offset.x = 0.0f;
			}
			
			renderer.material.mainTextureOffset = offset;
		}
	}
}
