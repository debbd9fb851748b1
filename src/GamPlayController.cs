/*
 * Runs one level of gameplay. Awake uses GlobalGameHandler.LevelNo to place the player, set the
 * time limit and enemy total, and activate the matching child of "AllLevels"; Start hides the
 * result panels and resets the shared flags. Each frame, Update shows the kill count and counts
 * down LevelTime while no result is shown. It then checks the success, time-up and game-over flags
 * in that order, showing one panel, disabling controls and freezing time. Pause, settings and
 * resume swap control objects and Time.timeScale, using isCar to remember whether car or robot
 * controls were active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class GamPlayController : MonoBehaviour {
	public GameObject GamePlay, CarControl, Robot, SuccessPanal, GameOverPanal, TimesUpPanal,PausePanel,SettingPanel;
	public GameObject LeftArrow,RightArrow;
	public GameObject Levels;
	public Text SuccessText, GameOverText, TimesUptext,PauseText, timeUILabel,LevelLabel,EnemyCount;

	private bool ShowFlag;
	public GameObject[] PlayerStartPosition;
	public int[] timeLimit;
	public int[] TotalEnemyCount;
	private GameObject Player;
	private bool isCar;
	public static bool Adsflag;
	
	void Awake()
	{
		Player = GameObject.FindWithTag ("Player");
		Levels = GameObject.Find ("AllLevels");
		// PlayerStartPosition, timeLimit and TotalEnemyCount are indexed by LevelNo, so each needs
		// an entry for every level, and AllLevels needs a child at that index.
		Player.transform.position = PlayerStartPosition [GlobalGameHandler.LevelNo].transform.position;
		GlobalGameHandler.LevelTime = timeLimit [GlobalGameHandler.LevelNo];
		Player.transform.rotation = PlayerStartPosition [GlobalGameHandler.LevelNo].transform.rotation;
		Levels.transform.GetChild (GlobalGameHandler.LevelNo).gameObject.SetActive (true);
		GlobalGameHandler.TotalEnemy=TotalEnemyCount[GlobalGameHandler.LevelNo];
		// LevelTargetCount starts at the level's total and each enemy death decrements it; zero
		// means every target is down.
		GlobalGameHandler.LevelTargetCount=GlobalGameHandler.TotalEnemy;
		LevelLabel.text=string.Empty;
		if (GlobalGameHandler.LevelNo <= 9) {
			GlobalGameHandler.damage_player=100;
		}
		MoPubAds.loadAd (MoPubAds._interstitialOnGpEndId);
		MoPubAds.loadAd (MoPubAds._interstitialOnExit);
		MoPubAds.hideBanner ();
	}


	// Use this for initialization
	void Start () {
		SuccessPanal.SetActive (false);
		GameOverPanal.SetActive (false);
		TimesUpPanal.SetActive (false);
		PausePanel.SetActive (false);
		GamePlay.SetActive (true);
		SettingPanel.SetActive (false);
		Starter ();
			if (GlobalGameHandler.LevelNo <= 8) {
				// LevelNo is zero-based and single digits get a leading zero: LevelNo 4 shows
				// "Level 05", LevelNo 9 shows "Level 10".
				LevelLabel.text = "Level 0" + (GlobalGameHandler.LevelNo + 1).ToString ();
			} else {
				LevelLabel.text = "Level " + (GlobalGameHandler.LevelNo + 1).ToString ();
			}
		if (GlobalGameHandler.LevelNo <= 9) {
			GlobalGameHandler.damage_player=100;
		}
	}
	public void ControlsPanels()
	{
		StartCoroutine (waitForControls ());
	}
	IEnumerator waitForControls()
	{
		yield return new WaitForSeconds(6f);
		SettingPanelControl();
	}
	// Update is called once per frame
	void Update () {
		// Shows defeated over total: a total of 6 with 2 remaining gives "[ 4/6 ]".
		EnemyCount.text = "[ " + (GlobalGameHandler.TotalEnemy - GlobalGameHandler.LevelTargetCount).ToString () + "/" +GlobalGameHandler.TotalEnemy.ToString ()+" ]";
		if (GlobalGameHandler.gameState == GlobalGameHandler.GameState.GameStart) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				// Escape pauses when no result panel is up and the game isn't paused, and resumes
				// when it is paused.
				if (ShowFlag == false && GlobalGameHandler.LevelPauseFlag == false) {
					OnPauseButtonPress ();
				} else if (ShowFlag == false) {
					OnResumeButtonPress ();
				}
			}
			if (ShowFlag == false) {
				// Once LevelTime reaches zero the time-up flag is raised. The label is refreshed
				// only while time remains.
				if (GlobalGameHandler.LevelTime <= 0) {
					GlobalGameHandler.LevelTimesUpFlag = true;
				} else {
					GlobalGameHandler.LevelTime -= Time.deltaTime;
					GetTimeString (GlobalGameHandler.LevelTime);
				}
			}
			// Success is tested before time-up and game over, so if success and time-up are set in
			// the same frame, the success panel wins. ShowFlag keeps any result from being handled
			// twice.
			if (GlobalGameHandler.LevelSuccessFlag == true && ShowFlag == false && GlobalGameHandler.LevelPauseFlag == false) {
				ShowFlag = true;
				try{
					GetComponent<RadarSystem>().enabled=false;
				}catch{
				}
				SuccessPanal.SetActive (true);
				CarControl.SetActive(false);
				Robot.SetActive(false);
				GamePlay.SetActive (false);
				// Caps LevelNo at 9 before it feeds the unlock step below.
				if(GlobalGameHandler.LevelNo >= 10)
				{
					GlobalGameHandler.LevelNo=9;
				}
				ShowAds ();
				// LevelOpen counts unlocked levels one-based. Clearing LevelNo 2 (level 3) with
				// LevelOpen 3 stores 4, unlocking level 4.
				if(PlayerPrefs.GetInt("LevelOpen") <= GlobalGameHandler.LevelNo+1)
				{
					PlayerPrefs.SetInt("LevelOpen",GlobalGameHandler.LevelNo+2);
				}

				// Time.timeScale 0 freezes the level while the panel is shown. Update keeps
				// running, but Time.deltaTime is 0, so the timer stops.
				Time.timeScale = 0;
			} else if (GlobalGameHandler.LevelTimesUpFlag == true && ShowFlag == false && GlobalGameHandler.LevelPauseFlag == false) {
				ShowFlag = true;
				TimesUpPanal.SetActive (true);
				try{
					GetComponent<RadarSystem>().enabled=false;
				}catch{
				}
				GamePlay.SetActive (false);
				CarControl.SetActive(false);
				Robot.SetActive(false);
				ShowAds ();
				Time.timeScale = 0;
			} else if (GlobalGameHandler.LevelOverFlag == true && ShowFlag == false && GlobalGameHandler.LevelPauseFlag == false) {
				ShowFlag = true;
				GameOverPanal.SetActive (true);
				try{
					GetComponent<RadarSystem>().enabled=false;
				}catch{
				}
				GamePlay.SetActive (false);
				CarControl.SetActive(false);
				Robot.SetActive(false);
				ShowAds ();
				Time.timeScale = 0;
			}
		}
	}
	/// <summary>
	/// Past the last level index it returns to the main menu instead of reloading Mission.
	/// </summary>
	public void OnNextButtonPress()
	{
		GlobalGameHandler.LevelNo++;
		if (GlobalGameHandler.LevelNo >= 10) {
			GlobalGameHandler.LevelNo=9;
			SceneManager.LoadScene("Main");
		}
		else
			SceneManager.LoadScene("Mission");
	}
	/// <summary>
	/// Records whether car controls were active so that the tilt or arrow choice restores the same
	/// set. Time stays frozen while the panel is open.
	/// </summary>
	public void SettingPanelControl()
	{
		GamePlay.SetActive (false);
		SettingPanel.SetActive (true);
		if (CarControl.active) {
			isCar = true;
		} else
			isCar = false;
		Robot.SetActive (false);
		CarControl.SetActive (false);
		Time.timeScale = 0;


	}
	public void SettingPanelTilt()
	{
		SettingPanel.SetActive (false);
		GamePlay.SetActive (true);
		if (isCar) {
			CarControl.SetActive(true);
		} else {
			Robot.SetActive(true);
		}
		LeftArrow.SetActive(false);
		RightArrow.SetActive(false);
		// Tilt hides the on-screen arrows; SettingPanelArrows makes the opposite choice and shows
		// them.
		GlobalGameHandler.TiltControl=true;
		Time.timeScale = 1f;
	}
	public void SettingPanelArrows()
	{
		SettingPanel.SetActive (false);
		GamePlay.SetActive (true);
		if (isCar) {
			CarControl.SetActive(true);
		} else {
			Robot.SetActive(true);
		}
		Time.timeScale = 1f;
		LeftArrow.SetActive(true);
		RightArrow.SetActive(true);
		GlobalGameHandler.TiltControl=false;
	}



	public void OnRestartButtonPress()
	{
		Debug.Log ("restart");
		SceneManager.LoadScene ("Mission");
	}

	public void OnMainMenuButtonPress()
	{
		SceneManager.LoadScene("Main");
	}

	public void OnPauseButtonPress()
	{
		GlobalGameHandler.LevelPauseFlag = true;
		PausePanel.SetActive (true);
		GamePlay.SetActive (false);
		// Recorded the same way as in SettingPanelControl, so OnResumeButtonPress restores the
		// right control set.
		if (CarControl.active) {
			isCar = true;
		} else
			isCar = false;
		try{
			GetComponent<RadarSystem>().enabled=false;
		}catch{
		}
		CarControl.SetActive (false);
		Robot.SetActive(false);
		MoPubAds.showAd(MoPubAds._interstitialOnExit);
		MoPubAds.showBanner ();
		Time.timeScale = 0;
	}

	public void OnResumeButtonPress()
	{
		GlobalGameHandler.LevelPauseFlag = false;
		Time.timeScale = 1.0f;
		PausePanel.SetActive (false);
		GamePlay.SetActive (true);
		// Clearing ShowFlag lets Update show a result panel again.
		ShowFlag = false;
		if (isCar) {
			CarControl.SetActive(true);
		} else {
			Robot.SetActive(true);
		}
		MoPubAds.hideBanner ();
	}
	private void ShowAds()
	{

		try{
			GetComponent<RadarSystem>().enabled=false;
		}catch{
		}
		MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
	}

	private void Starter()
	{
		// GlobalGameHandler's flags and Time.timeScale persist across scene loads, so a restart
		// after a frozen result screen must reset them here.
		Time.timeScale = 1;
		GlobalGameHandler.LevelOverFlag = false;
		GlobalGameHandler.LevelPauseFlag = false;
		GlobalGameHandler.LevelSuccessFlag = false;
		GlobalGameHandler.LevelTimesUpFlag = false;
	}
	/// <summary>
	/// Splits seconds into minutes and seconds. For example, 125.4 gives minutes 2 and seconds 5,
	/// shown as "02:05"; only minutes and seconds reach the label.
	/// </summary>
	string GetTimeString(float sec) {
		string timerString="00:00:00";
		int minutes = (int)sec / 60;
		int seconds = (int)sec-(minutes*60);
		int miliseconds = (int)((sec - (int)sec)*100);
		string miliString = miliseconds.ToString();
		if (miliseconds < 10) {
			miliString = "0"+miliseconds.ToString();
		}
		string secondsString = seconds.ToString();
		if (seconds < 10) {
			secondsString = "0"+seconds.ToString();
		}
		string minutesString = minutes.ToString();
		if (minutes < 10) {
			minutesString = "0"+minutes.ToString();
		}
		timerString = minutesString+":"+secondsString;

		timeUILabel.text = timerString;
		
		return timerString;
	}
	IEnumerator waitDestroyBanner()
	{
		yield return new WaitForSeconds(1);
		GUIController.forwardButtonFlag=true;

	}
	
}
