/*
 * Turns the turret about its vertical axis toward the player and fires from every spawn point on a
 * repeating countdown. Update does nothing when no player is set, the parent's health is zero, or
 * the player is beyond Distance.
 */
using UnityEngine;

public class RotateTurret1 : MonoBehaviour {
	public Transform player;
	public float shootDuration;
	public GameObject EnemyBulletDefault;
	public GameObject[] BulletPos;
	Vector3 deltaPos;
	float InitailshootDuration;
	public float Distance = 100f;
	bool lastBullet;
	void Awake(){
		InitailshootDuration = shootDuration;
	} 
	void BulletInstaniate(){
		foreach (var b in BulletPos) {
			Instantiate (EnemyBulletDefault, b.transform.position, b.transform.rotation);
		}
	}
	void EnemyShoot ()
	{
		BulletInstaniate ();
	}

	void Start ()
	{
		if (player == null) {
			player = GameObject.FindWithTag ("Player").transform;
		}
	}
	void Update ()
	{
		if (player == null) {
			return;
		}
		try {
			if (!player.gameObject.activeSelf) {
				player = GameObject.FindWithTag ("Player").transform;
			}

			if (transform.parent.GetComponent<EnemyHealthController> ().healthValue == 0)
				return;
		} catch {
		}
		if (Vector3.Distance (transform.position, player.transform.position) > Distance)
			return;
		deltaPos = player.position - transform.position;
		// Zeroing the height keeps the turret from tilting, so only its yaw follows the player.
		deltaPos = new Vector3 (deltaPos.x, 0f, deltaPos.z);
		Quaternion endValue = Quaternion.LookRotation (deltaPos,transform.up);
		// At 60 fps, Time.deltaTime times 8 is about 0.13, so each frame closes roughly 13% of the
		// remaining angle.
		transform.rotation = Quaternion.Slerp (transform.rotation, endValue, Time.deltaTime * 8f);
		if (Time.timeScale != 0f) {
			shootDuration -= Time.deltaTime;
			if (shootDuration <= 0f) {
				shootDuration = InitailshootDuration;
				EnemyShoot ();
			}
		}
	}

}
