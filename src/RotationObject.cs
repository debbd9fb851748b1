using UnityEngine;

/// <summary>
/// Turns its own object (a helicopter's rotor) about the vertical axis each frame.
/// </summary>
public class RotationObject : MonoBehaviour {
	public float speed = 720f;
	void Update () {
		transform.Rotate (new Vector3 (0f, speed * Time.deltaTime, 0f));
	}
}
