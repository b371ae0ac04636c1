/*
 * Turns the view when the mouse touches a screen edge; F12 reloads the current scene and Escape
 * quits.
 */
using UnityEngine;

public class playerMove : MonoBehaviour {

	/// <summary>
	/// Degrees per frame, so the turning speed depends on the frame rate.
	/// </summary>
	float rotationSpeed = 1.0f;

	/// <summary>
	/// Yaw is clamped to 100 to 270 degrees, so the starting 0 is pulled up to 100 on the first
	/// frame.
	/// </summary>
	float maxYaw = 270f;
	float minYaw = 100f;

	float maxPitch = 30f;
	float minPitch = -30f;

	float yaw = 0.0f;
	float pitch = 0.0f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		HandleLookHorizontal ();
		HandleLookVertical ();

		transform.eulerAngles = new Vector3 (pitch, yaw, 0.0f);

		if(Input.GetKeyDown(KeyCode.F12))
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}

	void HandleLookHorizontal(){
		// Within 2 pixels of the left edge the view turns left; within 2 pixels of the right edge
		// it turns right.
		if (Input.mousePosition.x <= 2) {
			yaw -= rotationSpeed;
		}

		if (Input.mousePosition.x >= Screen.width-2) {
			yaw += rotationSpeed;
		}

		if (yaw > maxYaw) {
			yaw = maxYaw;
		}

		if (yaw < minYaw) {
			yaw = minYaw;
		}
	}

	void HandleLookVertical(){
		// Positive pitch tilts the view down, so the bottom edge looks down and the top edge looks
		// up, clamped to plus or minus 30 degrees.
		if (Input.mousePosition.y <= 2) {
			pitch += rotationSpeed;
		}

		if (Input.mousePosition.y >= Screen.height-2) {
			pitch -= rotationSpeed;
		}

		if (pitch > maxPitch) {
			pitch = maxPitch;
		}

		if (pitch < minPitch) {
			pitch = minPitch;
		}
	}
}
