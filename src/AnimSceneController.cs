/*
 * Types a level's mission text onto a panel one character at a time with a click sound, then lets
 * the player return to the "Main" scene or go on to the "Loading" scene. Start derives a one-based
 * level number, and Starter picks the matching mission string. StartMissionMessage then runs a
 * self-restarting coroutine that appends characters until missionOne reports the end. Both buttons
 * stop coroutines, clear and hide the text, start the fade flag and show the loading panel before
 * the scene changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnimSceneController : MonoBehaviour
{
   
    public AmbientColors ambientColors;
    public Material daySky, nightSky;
   
    public GameObject missionPanel,loadingPanel;
    public Text missionText;
    public string mission1;
    public bool isMissionTyping;
    public bool isFade;
    /// <summary>
    /// One-based level, set in Start as GlobalGameHandler.LevelNo plus one; Starter matches it
    /// against 1 to 10.
    /// </summary>
    int lvlNo;
    public AudioClip clip, btnPress;
    /// <summary>
    /// Index of the next character to type; it only grows and is shared by every pass of the typing
    /// coroutine.
    /// </summary>
    int l;



    void Awake()
    {
        missionText.text = string.Empty;
        MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
    }

    // Use this for initialization
    void Start()
    {
        lvlNo = GlobalGameHandler.LevelNo + 1;
        // Time scale must be nonzero for WaitForSeconds in the typing and fade coroutines to
        // advance.
        Time.timeScale = 1.0f;
        Starter();
        MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
    }

    public void Starter()
    {
        missionPanel.SetActive(true);

        // Levels outside 1 to 10 match no branch, so no text is typed, though the panel and banner
        // still show.
        if (lvlNo == 1)
        {
            mission1 = "Transform into a monster truck and destroy 1 robot!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 2)
        {
            mission1 = "Transform into a monster truck and destroy 1 enemy car!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 3)
        {
            mission1 = "Transform into a monster truck and destroy 2 enemies!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 4)
        {
            mission1 = "Transform into a monster truck and destroy 3 enemies!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 5)
        {
            mission1 = "Transform into a monster truck and destroy 3 enemy robots!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 6)
        {
            mission1 = "Transform into a monster truck and destroy 4 enemies!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 7)
        {
            mission1 = "Transform into a monster truck and destroy 3 enemies!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 8)
        {
            mission1 = "Transform into a monster truck and destroy 4 enemies!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 9)
        {
            mission1 = "Transform into a monster truck and destroy 5 enemies!";
            StartMissionMessage(0.1f, mission1);
        }
        else if (lvlNo == 10)
        {
            mission1 = "Transform into a monster truck and destroy 6 enemies!";
            StartMissionMessage(0.1f, mission1);
        }
        
        MoPubAds.showBanner();
    }

    public void StartMissionMessage(float showtime, string str)
    {
        // Stops any earlier typing chain, so only one chain appends characters at a time.
        StopAllCoroutines();
        isMissionTyping = false;
       
        StartCoroutine(MissionCorutine(showtime, str));

    }

    /// <summary>
    /// Each pass waits t seconds, plays the click, types one character, then starts a fresh copy of
    /// itself. The chain ends once isMissionTyping is true. With a showtime of 0.1, a 50-character
    /// mission takes about 5 seconds.
    /// </summary>
    IEnumerator MissionCorutine(float t, string str)
    {
        if (!isMissionTyping)
        {
            yield return new WaitForSeconds(t);

            GetComponent<AudioSource>().PlayOneShot(clip);

            missionOne(str);

            StartCoroutine(MissionCorutine(t, str));

        }
    }

    public void missionOne(string st)
    {
        // At the end of the string this sets the flag instead of appending, so the next pass exits
        // without restarting.
        if (l < st.Length)
        {
            missionText.text = missionText.text + mission1[l];

            l++;

        }
        else
        {
            isMissionTyping = true;
        }

    }

    public void Back()
    {
        GetComponent<AudioSource>().PlayOneShot(btnPress);
        Time.timeScale = 1.0f;
        StopAllCoroutines();
        missionText.text = string.Empty;
        
        missionPanel.SetActive(false);
        missionText.gameObject.SetActive(false);
        OnFade();
        loadingPanel.SetActive(true);
        
        Application.LoadLevel("Main");
    }

    public void OnButtonOK()
    {
        GetComponent<AudioSource>().PlayOneShot(btnPress);
        Time.timeScale = 1.0f;
        StopAllCoroutines();
        missionText.text = string.Empty;
        
        missionPanel.SetActive(false);
        missionText.gameObject.SetActive(false);
        OnFade();
        loadingPanel.SetActive(true);
        
        // Set before the load, so code in the Loading scene sees GameStart.
        GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameStart;
        Application.LoadLevel("Loading");
    }

    void Update()
    {
       
    }
    
   
   
    public void OnFade()
    {
        StartCoroutine(StartFade());
    }

    /// <summary>
    /// Holds isFade true for 0.55 seconds, then clears it.
    /// </summary>
    IEnumerator StartFade()
    {
        isFade = true;
        yield return new WaitForSeconds(0.55f);
        isFade = false;
        yield return new WaitForSeconds(0.9f);
    }

    [System.Serializable]
    public class AmbientColors
    {
        [System.Serializable]
        public class ColorDay
        {
            public float r1, b1, g1, a1;

        }

        [System.Serializable]
        public class ColorNight
        {
            public float r2, b2, g2, a2;

        }

        public ColorDay colorDay;
        public ColorNight colorNight;

    }
}
