/*
 * Drives a player that switches between a car and a robot through an animated transformer object,
 * and handles the robot's kick, punch and jump, the health bar and the end of the level. Target
 * holds whichever object is live, and the camera, map and radar are pointed at it. A switch runs
 * RobotTransformation, then WaitForControl plays the transformer clip forward or backward, then
 * ChangeTarget places the new form at the transformer's pose. Update acts only while
 * GlobalGameHandler reports the level as running and not paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class PlayerManager : MonoBehaviour {

    public GameObject Car, Robot, Transformer;
    public Transform CartargetFixedPosition, CarTarget, RobottargetFixedPosition, RobotTarget;
    public GameObject CarControl, RobotControl;
    public GameObject PlayerExplostion;
    public Image healthbar;

    public Button Kick, Punch, jump;

    public GameObject KickCol, PunchCol, Kick2Col;
    public MapCanvasController Map; 

    /// <summary>
    /// Copied from Target on each running frame; Start seeds them from the car.
    /// </summary>
    Vector3 TargetPosition;
    Quaternion TargetRotation;
    /// <summary>
    /// Once RobotTransformation flips IsCar, it names the form being switched to. IsJump is true
    /// only in the middle part of a jump.
    /// </summary>
    bool IsCar, IsJump;
    GameObject Target;
    /// <summary>
    /// Latches so the level-over coroutine starts only once.
    /// </summary>
    bool isOver;


 	/// <summary>
 	/// Every level starts in car mode: only the car and its controls are active, health is full,
 	/// and the level is marked as running and unpaused.
 	/// </summary>
 	void Awake() {
        PlayerExplostion.SetActive(false);
        Car.SetActive(true);
        CarControl.SetActive(true);
        RobotControl.SetActive(false);
        Robot.SetActive(false);
        Transformer.SetActive(false);
        healthbar.fillAmount = 1;
        GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameStart;
        Target = Car;
        Map.playerTransform = Target.transform;
        IsCar = true;
        GlobalGameHandler.LevelPauseFlag = false;
    }

	void Start () {
	    TargetPosition = Car.transform.position;
	    TargetRotation = Car.transform.rotation;
	}
	
	void Update () {
        if (!GlobalGameHandler.LevelPauseFlag && GlobalGameHandler.gameState == GlobalGameHandler.GameState.GameStart)
        {
            TargetPosition = Target.transform.position;
            TargetRotation = Target.transform.rotation;
            if (Input.GetKeyDown(KeyCode.T))
            {
                RobotTransformation();
            }
            try
            {
                // damage_player is read on a 0 to 100 scale, so 100 fills the bar and 35 gives
                // 0.35. Any exception from this assignment is swallowed.
                healthbar.fillAmount = GlobalGameHandler.damage_player * 0.01f;
            }
            catch
            {
            }
            // Without the isOver check, every frame at zero health would start another CheckLevel.
            if (GlobalGameHandler.damage_player <= 0 && !isOver)
            {
                isOver = true;
                StartCoroutine(CheckLevel());
            }
        }
	}

    public void RobotTransformation()
    {
        
            // A change already under way ends on its own; the controls are off until then.
            if (Target == Transformer) return;
            // The driving scripts are turned off before the car is hidden; SetPostionCar turns
            // them back on.
            if (IsCar)
            {
                Car.GetComponent<VehicleControl>().enabled = false;
                Car.GetComponent<VehicleGUI>().enabled = false;    
            }

            Transformer.transform.position = Target.transform.position;
            Transformer.transform.rotation = Target.transform.rotation;
            // Keeps yaw and roll from the current form but forces X to -90.
            Transformer.transform.rotation = Quaternion.Euler(new Vector3(-90, Transformer.transform.rotation.eulerAngles.y, Transformer.transform.rotation.eulerAngles.z));
            Car.SetActive(false);
            Robot.SetActive(false);
            Transformer.SetActive(true);        
            RobotControl.SetActive(false);
            CarControl.SetActive(false);
            // The old mode is passed before IsCar flips, so the coroutine knows which way to play
            // the clip. From here on, IsCar names the target form, which ChangeTarget reads.
            StartCoroutine(WaitForControl(IsCar));
            IsCar = !IsCar;
            // With Target set to the transformer, the guard above blocks further switches until
            // SetPostionCar or SetPostionRobot replaces it.
            Target = Transformer;
            Map.playerTransform = Target.transform;
            // The camera follows the transformer's first child during the change.
            GetComponent<EVP.VehicleCameraController>().target = Transformer.transform.GetChild(0);
            GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 3f;
            GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 13.4f;
            GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 4.86f;
            GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
            GetComponent<EVP.VehicleCameraController>().targetFixedPosition = Transformer.transform;
       
    }

    /// <summary>
    /// i selects the move: 0 kicks, 1 punches, and any other value jumps. Each enables its hit
    /// collider and plays its animation, and all three buttons stay disabled until the matching
    /// coroutine restores them.
    /// </summary>
    public void RobotKick(int i)
    {
        if (i == 0)
        {
            KickCol.GetComponent<BoxCollider>().enabled = true;
            Robot.GetComponent<Animator>().Play("Kick");
            StartCoroutine(waitforKick());
        }
        else if (i == 1)
        {
            PunchCol.GetComponent<BoxCollider>().enabled = true;
            Robot.GetComponent<Animator>().Play("Punch");
            StartCoroutine(waitforKick());
        }
        else
        {
            Robot.GetComponent<CharacterController>().enabled = false;
            Robot.GetComponent<CharacterController>().Move(new Vector3(transform.position.x, 10, transform.position.z + 0.05f));
            Kick2Col.GetComponent<BoxCollider>().enabled = true;
            Robot.GetComponent<Animator>().applyRootMotion = true;
            Robot.GetComponent<Animator>().Play("Jump");
            StartCoroutine(waitforJump());
        }
        Kick.interactable = false;
        Punch.interactable = false;
        jump.interactable = false;
    }

    /// <summary>
    /// After 1.5 s, restores the buttons and turns off every attack collider, so a hit can register
    /// only in that window.
    /// </summary>
    private IEnumerator waitforKick() 
    {
        yield return new WaitForSeconds(1.5f);
        Kick.interactable = true;
        Punch.interactable = true;
        jump.interactable = true;
        KickCol.GetComponent<BoxCollider>().enabled = false;
        Kick2Col.GetComponent<BoxCollider>().enabled = false;
        PunchCol.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// IsJump is true from 0.5 s to 3 s after the jump starts. After that, the buttons and the
    /// character controller are restored, root motion is turned off, and the colliders are
    /// disabled.
    /// </summary>
    private IEnumerator waitforJump()
    {
        yield return new WaitForSeconds(0.5f);
        IsJump = true;
        yield return new WaitForSeconds(2.5f);
        IsJump = false;
        Kick.interactable = true;
        Punch.interactable = true;
        jump.interactable = true;
        Robot.GetComponent<CharacterController>().enabled = true;
        Kick2Col.GetComponent<BoxCollider>().enabled = false;
        Robot.GetComponent<Animator>().applyRootMotion = false;
        KickCol.GetComponent<BoxCollider>().enabled = false;
        PunchCol.GetComponent<BoxCollider>().enabled = false;
        Kick2Col.GetComponent<BoxCollider>().enabled = false;
    }


    /// <summary>
    /// Runs at the end of a switch while Target is still the transformer. The car takes the
    /// transformer's position, yaw and roll, with X reset to 0, which undoes the -90 set in
    /// RobotTransformation.
    /// </summary>
    public void SetPostionCar()
    {
        Car.transform.position = Target.transform.position;
        Car.transform.rotation = Target.transform.rotation;
        Car.transform.rotation = Quaternion.Euler(new Vector3(0, Target.transform.rotation.eulerAngles.y, Target.transform.rotation.eulerAngles.z));
        Robot.SetActive(false);
        Target = Car;
        Map.playerTransform = Target.transform;
        Car.SetActive(true);
        CarControl.SetActive(true);
        // The radar and the camera are repointed at the car, and the camera returns to its higher,
        // velocity-following car framing.
        GetComponent<RadarSystem>().Player = Target;
        Car.GetComponent<VehicleControl>().enabled = true;
        Car.GetComponent<VehicleGUI>().enabled = true;
        Transformer.SetActive(false);
        GetComponent<EVP.VehicleCameraController>().target = Target.transform;
        GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 3f;
        GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 11.4f;
        GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 8.2f;
        GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = true;
        GetComponent<EVP.VehicleCameraController>().targetFixedPosition = Target.transform;
    }

    /// <summary>
    /// Like SetPostionCar, but the robot keeps only the transformer's yaw, so it always stands
    /// upright.
    /// </summary>
    public void SetPostionRobot()
    {
        Car.SetActive(false);
        Robot.transform.position = Target.transform.position;
        Robot.transform.rotation = Target.transform.rotation;
        Robot.transform.rotation = Quaternion.Euler(new Vector3(0, Target.transform.rotation.eulerAngles.y, 0));
        Robot.SetActive(true);
        Target = Robot;
        Map.playerTransform = Target.transform;
        GetComponent<EVP.VehicleCameraController>().target = Target.transform;
        GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 1f;
        GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 10.32f;
        GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 10.86f;
        GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
        GetComponent<EVP.VehicleCameraController>().targetFixedPosition = Target.transform;
        RobotControl.SetActive(true);
        GetComponent<RadarSystem>().Player = Target;
        Transformer.SetActive(false);
    }

    /// <summary>
    /// IsCars is the mode before the switch. Going from car to robot plays the clip forward. Going
    /// from robot to car sets speed to -1 and starts at the clip's end, so the same clip plays
    /// backward.
    /// </summary>
    IEnumerator WaitForControl(bool IsCars)
    {
        yield return new WaitForSeconds(2);
        if (IsCars)
        {
            Transformer.GetComponent<Animation>().enabled = true;
            Transformer.GetComponent<Animation>()["Transformation"].speed = 1;
            Transformer.GetComponent<Animation>().Play("Transformation");
        }
        else
        {
            Transformer.GetComponent<Animation>()["Transformation"].speed = -1;
            Transformer.GetComponent<Animation>()["Transformation"].time = Transformer.GetComponent<Animation>()["Transformation"].length;
            Transformer.GetComponent<Animation>().enabled = true;
            Transformer.GetComponent<Animation>().Play("Transformation");
        }

        StartCoroutine(ChangeTarget());
    }

    /// <summary>
    /// Waits the clip length plus 2 s. With a 3 s clip, the new form appears 7 s after the switch
    /// starts, counting WaitForControl's 2 s.
    /// </summary>
    IEnumerator ChangeTarget()
    {
        yield return new WaitForSeconds(Transformer.GetComponent<Animation>()["Transformation"].length);
        Transformer.GetComponent<Animation>().enabled = false;
        yield return new WaitForSeconds(2);
        // IsCar was already flipped, so true here means the switch is robot to car.
        if (IsCar)
        {
            SetPostionCar();
        }
        else
        {
            SetPostionRobot();
        }
    }

    /// <summary>
    /// Allows 2 s after health reaches zero before flagging the level as over through
    /// GlobalGameHandler.
    /// </summary>
    IEnumerator CheckLevel()
    {
        yield return new WaitForSeconds(2);
        GlobalGameHandler.LevelOverFlag = true;
    }


   
}
