/*
 * Turns hard shadows on for the attached light when the enableShadows preference is positive, and
 * turns its shadows off otherwise.
 */
using UnityEngine;

public class ShadowEnabler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("enableShadows") > 0) {
		 	light.shadows = LightShadows.Hard;
		}
		else {
			light.shadows = LightShadows.None;
		}
	}
}
