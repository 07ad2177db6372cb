using UnityEngine;

/// <summary>
/// The script of the ball "Sphere": moved by the device's tilt and by the arrow keys.
/// </summary>
public class ball : MonoBehaviour {
	public float speed = 10;
	
	Vector3 startAcceleration;
	
	// The tilt at the start of play counts as level.
	public void setStartAcceleration() {
		startAcceleration = Input.acceleration;
	}
	
	// Runs only while Time.timeScale > 0, so a paused game does not move the ball.
	void FixedUpdate() {
		Vector3 tilt = Input.acceleration - startAcceleration;
		Vector3 force = new Vector3(tilt.x, 0, tilt.y);
		
		if (Input.GetKey(KeyCode.LeftArrow)) {
			force.x -= 1;
		}
		if (Input.GetKey(KeyCode.RightArrow)) {
			force.x += 1;
		}
		if (Input.GetKey(KeyCode.DownArrow)) {
			force.z -= 1;
		}
		if (Input.GetKey(KeyCode.UpArrow)) {
			force.z += 1;
		}
		
		rigidbody.AddForce(force * speed);
	}
	
	// The goal is the scene's only trigger.
	void OnTriggerEnter(Collider other) {
		GameObject.Find("GameObject").SendMessage("levelComplete");
	}
}
