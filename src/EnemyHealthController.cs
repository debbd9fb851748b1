/*
 * Tracks an enemy's health and drives a UI fill bar from it. When health reaches zero, a non-car
 * enemy becomes a dead physics body; cars die through OnFire instead. Both death paths retag the
 * object "Dead", decrement the shared GlobalGameHandler.LevelTargetCount and start waitforLevel.
 * That coroutine hides the health bar and, once the count reaches zero, raises LevelSuccessFlag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyHealthController : MonoBehaviour {

	public Image health;
	public float healthValue;
	public bool isHealthZero;
	public bool IsHeli;
	public bool isRobot;
	public bool IsCar;
	public GameObject[] fire;
	public GameObject[] Nos;
	public GameObject Sparks;
	// Use this for initialization
	void Start () {
		foreach(GameObject fiobj in fire)
		{
			fiobj.SetActive(false);
		}
		healthValue=100f;
		health.fillAmount=1;
	}
	
	// Update is called once per frame
	void Update () {

			// healthValue is on a 0–100 scale, and 0.01 maps it to fillAmount's 0–1 range, so 45
			// gives 0.45.
			health.fillAmount=healthValue*0.01f;

		// isHealthZero makes this branch run only once. Cars are skipped here and die only through
		// OnFire.
		if (healthValue <= 0 && isHealthZero == false) {
				if(!IsCar){
			transform.tag="Dead";
					if(IsHeli){
						StartCoroutine(waitforFire());
						}
			GetComponent<RotateTurret1>().enabled=false;

				GetComponent<Animator> ().Play ("DeathBack");
				GetComponent<BoxCollider> ().enabled = true;
				// The new Rigidbody (mass 100) lets the body fall under physics once the
				// CharacterController is destroyed; the BoxCollider enabled above gives it
				// something to collide with.
				gameObject.AddComponent<Rigidbody>();
				GetComponent<Rigidbody>().mass=100;
				Destroy (GetComponent<CharacterController> ());
				try{
				Destroy (GetComponent<MapMarker> ());
				}catch{
				}
				GlobalGameHandler.LevelTargetCount--;
				isHealthZero = true;
				StartCoroutine (waitforLevel ());

				
			}
				

		
			
		}
		
		
	}
	/// <summary>
	/// Needs at least three entries in fire: five seconds in, the third is shown, and eight seconds
	/// later the first two are hidden.
	/// </summary>
	IEnumerator waitforFire()
	{
		yield return new WaitForSeconds(5f);
		fire[2].SetActive(true);
		yield return new WaitForSeconds(8f);
		fire[0].SetActive(false);
		fire[1].SetActive(false);
	}
	public void OnFire()
	{if(IsCar){
			foreach(GameObject fiobj in fire)
			{
				fiobj.SetActive(true);
			}
		
			transform.tag="Dead";
			try{
			transform.GetChild(1).gameObject.GetComponent<RotateTurret1>().enabled=false;
			}catch{
			}
		Destroy(GetComponent<hoMove>());
		Destroy(GetComponent<TyerRotation>());
			
			GlobalGameHandler.LevelTargetCount--;
				StartCoroutine (waitforLevel ());
	}
	}
	/// <summary>
	/// Both death paths end here. After 2 seconds the Animator is removed and the health bar's
	/// grandparent is hidden. After 5 more seconds, the last target raises LevelSuccessFlag, which
	/// GamPlayController.Update turns into the success panel.
	/// </summary>
	IEnumerator waitforLevel(){
		yield return new WaitForSeconds (2f);
		try{
		Destroy(GetComponent<Animator>());
		health.gameObject.transform.parent.parent.gameObject.SetActive(false);
		}catch{
		}
		yield return new WaitForSeconds (5f);
		try{
			if(GetComponent<RotationObject>()!=null)
			{
				Debug.Log("iNNNNNN s");
				GetComponent<RotationObject>().enabled=false;
			}
		
		}catch{
		}
		if(GlobalGameHandler.LevelTargetCount == 0 &&  GlobalGameHandler.LevelSuccessFlag == false){
			GlobalGameHandler.LevelSuccessFlag = true;
		}

	}
	void OnControllerColliderHit(ControllerColliderHit hit) {
		 Debug.Log("Kick Enemy Health"+ hit.collider.tag);
		// Sparks spawn only when a "PlayerKick" collider hits an enemy already tagged "Dead".
		if(hit.collider.transform.tag=="PlayerKick" && transform.tag=="Dead")
		{
		Instantiate(Sparks,hit.point,Quaternion.identity);
		}
	}
}
