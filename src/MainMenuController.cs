/*
 * Runs the main menu. Awake keeps the saved "LevelOpen" count between 1 and 10, disables the mode
 * buttons and preloads ads. Start shows the main panel and marks unlocked level buttons. Escape
 * moves between the main menu, the exit prompt and level selection through
 * GlobalGameHandler.gameState. A level button's name is read as its one-based level number,
 * checked against LevelOpen, and stored zero-based in GlobalGameHandler.LevelNo before Mission
 * loads. isBack and isExit are static, so they survive the scene round trip.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {
	public GameObject MainMenuPanal, ModeSelection, ExitPanal, Loading;
	public GameObject[] UnLockLevels;
	public GameObject[] LockLevels;
	public GameObject[] ModeSprits;
	private int SelectLevelNo;
	private bool exitAds;
	public static bool isExit;
	public static bool isBack=false;
	// Use this for initialization
	void Start () {
		exitAds = false;
		Loading.SetActive (false);
		MainMenuPanal.SetActive (true);
		ModeSelection.SetActive (false);
		ExitPanal.SetActive (false);
		GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameOnMainMenu;
		LevelControl ();
		if (isBack) {
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
		}
		MoPubAds.showBanner ();
	}
	void Awake()
	{
		Time.timeScale = 1;
		// GetInt returns 0 for a missing key, so a first run unlocks level 1. Values of 11 or more
		// are capped at 10.
		if (PlayerPrefs.GetInt ("LevelOpen") <= 0) {
			PlayerPrefs.SetInt ("LevelOpen", 1);
		}
		if (PlayerPrefs.GetInt ("LevelOpen") >= 11) {
			PlayerPrefs.SetInt ("LevelOpen", 10);
		}
		SelectLevelNo = 0;
		foreach (GameObject modesprit in ModeSprits) {
			modesprit.GetComponent<Button>().interactable=false;
			
				
		}
		MoPubAds.loadAd (MoPubAds._interstitialOnGpEndId);
		MoPubAds.loadAd (MoPubAds._interstitialOnExit);
		MoPubAds.initBanner (MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);

	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (GlobalGameHandler.gameState == GlobalGameHandler.GameState.GameOnMainMenu) {
				GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameOnExit;
				ExitPanal.SetActive (true);
				MainMenuPanal.SetActive (false);
				// isExit is set when a level is chosen, so the exit ad shows only on the first
				// exit prompt after returning from a level.
				if(isExit)
				{
					MoPubAds.showAd (MoPubAds._interstitialOnExit);
					isExit=false;
				}
			} else if (GlobalGameHandler.gameState == GlobalGameHandler.GameState.GameOnLevelSelection) {
				OnBackButtonPress();
			} else if (GlobalGameHandler.gameState == GlobalGameHandler.GameState.GameOnExit) {
				OnExitNoButtonPress();
			}
		}
	}
	public void OnPlayButtonPress()
	{
		GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameOnLevelSelection;
		MainMenuPanal.SetActive (false);
		ModeSelection.SetActive (true);
		LevelControl ();
	}
	public void OnFeedbackButtonPress()
	{
		SendFeedbackMail ();
	}
	public void OnMoreAppsButtonPress()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void LevelSelectButtonPress(Button uiButton)
	{int no=System.Convert.ToInt32(uiButton.name);
		Debug.Log (no);
		if (no != 1) {
				// Level 1 is always allowed. Otherwise, with LevelOpen 3, buttons up to 3 pass.
				if (PlayerPrefs.GetInt ("LevelOpen") < no) {
						return;
				}
		}
		// Buttons are one-based and LevelNo is zero-based, so button 3 selects LevelNo 2.
		SelectLevelNo=no-1;
		SelectLevel ();
		
	}
	public void SelectLevel()
	{
		ModeSelection.SetActive(false);
		Loading.SetActive(true);
		GlobalGameHandler.LevelNo = SelectLevelNo;
		// These statics survive loading Mission, so returning to this scene shows the end-of-game
		// ad in Start and arms the exit ad.
		isBack = true;
		isExit = true;
		Application.LoadLevel ("Mission");
	}
	public void OnBackButtonPress()
	{
		GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameOnMainMenu;
		MainMenuPanal.SetActive (true);
		ModeSelection.SetActive (false);
		MoPubAds.showAd (MoPubAds._interstitialOnExit);
	}
	public void LevelControl()
	{
			// Buttons from index 10 upward are always shown as unlocked.
			for (int i=10; i<UnLockLevels.Length; i++) {
					UnLockLevels [i].SetActive (true);
					LockLevels [i].SetActive (false);
			}
			Debug.Log("Level Open "+PlayerPrefs.GetInt("LevelOpen"));
		// With LevelOpen 3, indices 0–2 are unlocked, so both arrays need at least LevelOpen
		// entries.
		for (int i= 0; i < PlayerPrefs.GetInt("LevelOpen"); i++) {
			LockLevels[i].SetActive (false);
			UnLockLevels[i].SetActive (true);
		}
	}
	public void OnExitNoButtonPress()
	{
		GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameOnMainMenu;
		MainMenuPanal.SetActive (true);
		ExitPanal.SetActive (false);
	}
	public void OnExitYesButtonPress()
	{
		Application.Quit();
	}
	public void SendFeedbackMail()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.robotcity");
	}
}
