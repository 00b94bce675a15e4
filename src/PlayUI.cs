/*
 * Handles the race scene's buttons. Awake activates the car matching the saved "Car" key, and the
 * control buttons cycle through steer, tilt and touch. The pause, resume, replay, menu and
 * next-level handlers set Time.timeScale and load scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUI : MonoBehaviour {
	public GameObject steer, tilt, touch,pausePanel;
    public GameObject car1, car2, car3, car4,car5;
    public Button lightBtn;
    public Sprite a;
    public Sprite b;
    public bool isLightOn = true;

	void Start () {
    
	    
	}

    void Awake()
    {
        // Car values 1–5 activate the matching car; any other value activates none.
        if (PlayerPrefs.GetInt("Car") == 1)
        {
            car1.SetActive(true);

        }
        if (PlayerPrefs.GetInt("Car") == 2)
        {
            car2.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Car") == 3)
        {
            car3.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Car") == 4)
        {
            car4.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Car") == 5)
        {
            car5.SetActive(true);
        }
    }
	

	/// <summary>
	/// Each click hides the current control and shows the next: steer, tilt, touch, then steer
	/// again.
	/// </summary>
	public void OnSteerClick()
	{
		steer.SetActive (false);
		tilt.SetActive (true);
		
	}
	
	public void OntiltClick()
	{
		tilt.SetActive (false);
		touch.SetActive (true);
	}
	public void OntouchClick()
	{
		touch.SetActive (false);
		steer.SetActive (true);
	}
    
	public void OnResume()
	{
		pausePanel.SetActive (false);
		Time.timeScale = 1;
	}

	public void OnPause()
	{
        AdsManager.Instance.ShowUnityAd();
		pausePanel.SetActive (true);
		Time.timeScale = 0;
	}
	public void OnReplay()
	{
        // Level drops by one, for example 3 becomes 2 and 5 becomes 4, while 1 stays 1; each later
        // check can match only once because the new value is smaller.
        if (PlayerPrefs.GetInt("Level") == 2)
        { 
            PlayerPrefs.SetInt("Level",1);
        }
        else if(PlayerPrefs.GetInt("Level") == 3)
        {
            PlayerPrefs.SetInt("Level",2);

        }
        if(PlayerPrefs.GetInt("Level") == 4)
        {
            PlayerPrefs.SetInt("Level",3);
        }
        if (PlayerPrefs.GetInt("Level") == 5)
        {
            PlayerPrefs.SetInt("Level", 4);
        }
        // The pause and end panels leave timeScale at 0, so it is restored before reloading.
        Time.timeScale = 1;
        
        Application.LoadLevel("First");
	}
    public void OnGameOverRplay()
    {
        Time.timeScale = 1;
        Application.LoadLevel("First");
    }

	public void OnMainMenu()
	{
		Time.timeScale = 1;
        Application.LoadLevel("Loading");
	}
    public void OnNextLevelBtnClick()
    {
        AdsManager.IsNextLevelClicked = true;
        Application.LoadLevel("MainMenu");
        
    }

    /// <summary>
    /// Only the button sprite and the flag change here.
    /// </summary>
    public void onLightBtnClick()
    {
        if (!isLightOn)
        {
            lightBtn.image.sprite = a;
            isLightOn = true;
        }else
        {
            lightBtn.image.sprite = b;
            isLightOn = false;
        }  
    }
}
