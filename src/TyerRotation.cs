using UnityEngine;

/// <summary>
/// Turns a car's tyres about their axle each frame.
/// </summary>
public class TyerRotation : MonoBehaviour {
	public Transform[] tyres;
	public float speed = 360f;
	void Update () {
		foreach (Transform tyre in tyres) {
			tyre.Rotate (new Vector3 (speed * Time.deltaTime, 0f, 0f));
		}
	}
}
