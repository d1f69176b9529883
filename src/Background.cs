/*
 * Wraps a background tile around the camera: once the camera gets more than half a span away on an
 * axis, the tile jumps one full span toward it.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	Transform cam;
	// Use this for initialization
	void Start () {
		cam = Camera.main.transform;
	}
	
	void FixedUpdate () {
		// Example: camera y 30 and tile y 0 give 30 > 27, so the tile moves to 54, now 24 above
		// the camera.
		if (cam.position.y - transform.position.y > 27)
			transform.position = new Vector2 (transform.position.x, transform.position.y + 54);
		if (cam.position.y - transform.position.y < -27)
			transform.position = new Vector2 (transform.position.x, transform.position.y - 54);
		if (cam.position.x - transform.position.x > 48)
			transform.position = new Vector2 (transform.position.x + 96, transform.position.y);
		if (cam.position.x - transform.position.x < -48)
			transform.position = new Vector2 (transform.position.x - 96, transform.position.y);
	}
}
