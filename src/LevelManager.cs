/*
 * Drives the main menu. Awake restores the saved sound setting and, after a next-level request,
 * opens the level panel directly; Start unlocks level buttons from flags written when a race is
 * won. openLevel saves the chosen level and loads the race scene "First" after an interstitial ad,
 * while the other handlers switch panels, spawn or destroy the preview car, toggle music and
 * handle quitting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Audio;

public class LevelManager : MonoBehaviour {

	public GameObject loadingPanel;
	public GameObject mainMenuPanel;
	public GameObject levelPanel;
	public GameObject CarSelectPanel;
	public GameObject QuitPanel;
	public GameObject lockImage;
	public Button[] levelButton;
	public Button carSelectBtn;

    public AudioMixer audi;
    public Button sound;
    public Sprite soundOn;
    public Sprite soundOff;
    public GameObject waitPanel;

    private bool isSoundOn = true;

	void Awake ()
	{
        
        // The race scene ends with timeScale 0, and its next-level button loads this menu without
        // resetting it.
        Time.timeScale = 1;

        // Coming from "next level", the level panel opens directly.
        if (AdsManager.IsNextLevelClicked)
        {
				AdsManager.IsNextLevelClicked = false;
				mainMenuPanel.SetActive(false);
				levelPanel.SetActive(true);
        }
        // Sound 1 means muted (-80 dB on "music") and 2 means on (0 dB); any other value, such as
        // a missing key, leaves the mixer unchanged and isSoundOn true.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            audi.SetFloat("music", -80);
            sound.image.sprite = soundOff;
            isSoundOn = false;
        }
        else if (PlayerPrefs.GetInt("Sound") == 2)
        {
            audi.SetFloat("music", 0);
            sound.image.sprite = soundOn;
            isSoundOn = true;
        }
			
	}

    void Start()
    {
        if (PlayerPrefs.GetString("LevelTwo").Equals("T"))
        {
            // The levelButton index is the level number minus two, so the array needs four entries
            // for levels 2 to 5.
            levelButton[0].transform.FindChild("LockImage").gameObject.SetActive(false);
            levelButton[0].enabled = true;
            Debug.Log("2");
        }
        if (PlayerPrefs.GetString("LevelThree").Equals("T"))
        {
            levelButton[1].transform.FindChild("LockImage").gameObject.SetActive(false);
            levelButton[1].enabled = true;
            Debug.Log("3");
        }
        if (PlayerPrefs.GetString("LevelFour").Equals("T"))
        {
            levelButton[2].transform.FindChild("LockImage").gameObject.SetActive(false);
            levelButton[2].enabled = true;
            Debug.Log("4");
        }
        if (PlayerPrefs.GetString("LevelFive").Equals("T"))
        {
            levelButton[3].transform.FindChild("LockImage").gameObject.SetActive(false);
            levelButton[3].enabled = true;
            Debug.Log("5");
        }
    }
	public void OnPlayClick()
	{
		mainMenuPanel.SetActive(false);
		CarSelectPanel.SetActive(true);
	    Instantiate(Resources.Load("Car1"));
		carSelectBtn.interactable = true;
	}

	
	/// <summary>
	/// Saves level under "Level", which GamePlay reads on load.
	/// </summary>
	public void openLevel(  int level)
	{
        PlayerPrefs.SetInt("Level",level);
        
		loadingPanel.SetActive(true);
        StartCoroutine("ShowInterstitial");
	}
    IEnumerator ShowInterstitial()
    {
        // The ad shows after 1 second and the race scene loads 2 seconds later; both waits use
        // scaled time, which Awake set to 1.
        yield return new WaitForSeconds(1);
        AdsManager.Instance.ShowInterstitial();
        yield return new WaitForSeconds(2);
        Application.LoadLevel("First");
    }
	public void OnCarPanelBackClick()
	{
		CarSelectPanel.SetActive(false);
		mainMenuPanel.SetActive(true);
		lockImage.SetActive(false);
		// At most one preview car is destroyed: the first one found, checking Car5 down to Car1.
		if(GameObject.Find("Car5(Clone)"))
		{
			Destroy(GameObject.Find("Car5(Clone)"));
		}
		else if(GameObject.Find("Car4(Clone)"))
		{
			Destroy(GameObject.Find("Car4(Clone)"));
		}
		else if(GameObject.Find("Car3(Clone)"))
		{
			Destroy(GameObject.Find("Car3(Clone)"));
		}
		else if(GameObject.Find("Car2(Clone)"))
		{
			Destroy(GameObject.Find("Car2(Clone)"));
		}
		else if(GameObject.Find("Car1(Clone)"))
		{
			Destroy(GameObject.Find("Car1(Clone)"));
		}


	}

	public void OnLevelsPanelBackClick()
	{
		levelPanel.SetActive(false);
       Instantiate(Resources.Load("Car1"));
	}

    public void OnAdGameBtnClick()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.turbo.racing.game");
    }

	void Update()
	{

		if(Input.GetKeyDown(KeyCode.Escape))
		{
		
			QuitPanel.SetActive(true);
		}
		
	}

	public void OnYesNoBtnClick(int i)
	{
		// 0 closes the quit panel and 1 quits; other values do nothing.
		if(i == 0)
		{
			QuitPanel.SetActive(false);
		}
		else if(i==1)
		{
			Application.Quit();
		}
	}
	public void OnRateUsClick()
	{
		Application.OpenURL ("market://details?id=com.example.racing.game.free");
	}

    public void musicOnff()
    {
        // Each toggle writes the Sound key that Awake reads on the next visit.
        if (isSoundOn)
        {
            audi.SetFloat("music", -80);
            sound.image.sprite = soundOff;
            isSoundOn = false;
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            audi.SetFloat("music", 0);
            sound.image.sprite = soundOn;
            isSoundOn = true;
            PlayerPrefs.SetInt("Sound", 2);
        }
    }
    
}
