/*
 * Runs one timed race level. Start reads the saved "Level" key, places this object, sets the lap
 * count and the checkpoint bonus, retextures shared materials and instantiates that level's
 * prefabs, and then StoreObjects finds the checkpoint colliders. Triggers walk the player through
 * start, checkpoint 1, 2 and 3, then finish, and each checkpoint adds chkPointTime seconds to the
 * countdown that timeLeft lowers once a second. Reaching totalLaps records the next level and its
 * unlocks in PlayerPrefs and runs Wait; reaching zero time runs WaitTime for game over. Both end
 * by setting Time.timeScale to 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
    private int laps;
    private int totalLaps;
    /// <summary>
    /// Seconds added per checkpoint: 40 on level 1, 35 on levels 2–3, 30 on levels 4–5.
    /// </summary>
    private int chkPointTime;
    /// <summary>
    /// Seconds left on the countdown; starts at 50 and grows by chkPointTime at each checkpoint.
    /// </summary>
    int timer = 50;

    public Text laptimeText;
    public Text lapsLeft;
    public   GameObject levelComplete;
    public GameObject levelTwoPos;
    public GameObject levelThreePos;
    public GameObject levelFourPos;
    public GameObject levelFivePos;
    public Light dirLight;
    public Material mat1, mat2, mat3, mat4, mat5, mat6, mat7;
    public Material sky1, sky2, sky3, sky4;
    public Texture a, b, c, d, e, f, g;
    public GameObject GameOver;

    private GameObject check1,check2,check3;
    private GameObject startPos;
    private GameObject EndPos;

    void Update()
    {
        // Laps done over the laps the level needs, e.g. "1/2".
        lapsLeft.text = laps.ToString() + "/" + totalLaps.ToString();
    }
    void Start()
    {
        // Started by name so OnTriggerEnter can stop it with the same string.
        StartCoroutine("timeLeft");
        Instantiate(Resources.Load("Tunnel Lights"));
        Instantiate(Resources.Load("water"));
        Instantiate(Resources.Load("leuchtturm"));
        Instantiate(Resources.Load("motel"));
        Instantiate(Resources.Load("pool"));
        Instantiate(Resources.Load("Road Objects"));
        Instantiate(Resources.Load("tankstelle"));
        Instantiate(Resources.Load("LightSigns"));
        Instantiate(Resources.Load("LightSigns2"));
       

        // Each branch reads the same key; a value outside 1–5 runs none, leaving totalLaps at 0
        // and the checkpoint fields null.
        if (PlayerPrefs.GetInt("Level") == 1)
        {
            
          
            totalLaps = 2;
            chkPointTime = 40;
            // The shared materials keep the last level's textures, so level 1 sets its own back.
            mat1.SetTexture("_MainTex", e);
            mat2.SetTexture("_MainTex", e);
            mat3.SetTexture("_MainTex", e);
            mat4.SetTexture("_MainTex", e);
            mat5.SetTexture("_MainTex", e);
            mat6.SetTexture("_MainTex", e);
            mat7.SetTexture("_MainTex", e);
            Debug.Log("Level 1");
            Instantiate(Resources.Load("LevelOneResources"));
            Instantiate(Resources.Load("Turn Signs"));

            StoreObjects();
        }
        else if (PlayerPrefs.GetInt("Level") == 2)
        {
            // Position and rotation come from a marker object for the level; level 1 keeps this
            // object's scene placement.
            transform.localPosition = levelTwoPos.transform.position;
            transform.localRotation = levelTwoPos.transform.rotation;
            totalLaps = 4;
            chkPointTime = 35;
            // The Load...Resources call runs before the level prefab and StoreObjects, so
            // textures, skybox and signs are set first.
            LoadLevelTwoResources();
            Instantiate(Resources.Load("LevelTwoResources"));
            StoreObjects();
        }
        else if (PlayerPrefs.GetInt("Level") == 3)
        {
            transform.localPosition = levelThreePos.transform.position;
            transform.localRotation = levelThreePos.transform.rotation;
            totalLaps = 4;
            chkPointTime = 35;
            LoadLevelThreeResources();
            Instantiate(Resources.Load("LevelThreeResources"));
            StoreObjects();
        }
        else if (PlayerPrefs.GetInt("Level") == 4)
        {
            transform.localPosition = levelFourPos.transform.position;
            transform.localRotation = levelFourPos.transform.rotation;
            totalLaps = 6;
            chkPointTime = 30;
            LoadLevelFourResources();
            Instantiate(Resources.Load("LevelFourResources"));
            StoreObjects();
        }
        else if (PlayerPrefs.GetInt("Level") == 5)
        {
            transform.localPosition = levelFivePos.transform.position;
            transform.localRotation = levelFivePos.transform.rotation;
            totalLaps = 6;
            chkPointTime = 30;
            LoadLevelFiveResources();
            Instantiate(Resources.Load("LevelFiveResources"));
            StoreObjects();
        }
    }
    void OnTriggerEnter(  Collider other)
    {
        
        // Tags are checked independently; each handler hides the collider it touched so it can't
        // count twice in one lap.
        if (other.gameObject.CompareTag("checkPoint1"))
        {
            Debug.Log("Check");
           other.gameObject.SetActive(false);
            // Example on level 1 with 12 seconds left: 12 + 40 = 52.
            timer = timer + chkPointTime;
            // Passing checkpoint 1 retires the start collider and arms both checkpoint 2 and the
            // finish.
            startPos.SetActive(false);
            check2.SetActive(true);
            EndPos.SetActive(true);
        }
        if (other.gameObject.CompareTag("checkPoint2"))
        {
            Debug.Log("Check");
            other.gameObject.SetActive(false);
            timer = timer + chkPointTime;
            // check1 is already off by now; the step that matters is arming checkpoint 3.
            check1.SetActive(false);
            check3.SetActive(true);
            
        }
        if (other.gameObject.CompareTag("checkPoint3"))
        {
            Debug.Log("Check");
            other.gameObject.SetActive(false);
            timer = timer + chkPointTime;
            check2.SetActive(false);
        }
        if (other.gameObject.CompareTag("Finish"))
        {
            EndPos.SetActive(false);
            // With totalLaps 2, the first finish gives laps 1, below 2, so the circuit resets; the
            // second gives 2 and ends the level.
            laps = laps + 1;
           

            if (laps < totalLaps)
            {
                // Reset for the next lap: check1 comes back and check3 goes, while check2 stays
                // off until check1 is hit again.
                other.gameObject.SetActive(false);
                check3.SetActive(false); 
                check1.SetActive(true);    
               
            }
            else
            {
                // Completing level N sets Level to N+1 and flags level N+1 and car N+1 with "T",
                // which LevelManager.Start reads; level 5 writes nothing.
                if (PlayerPrefs.GetInt("Level") == 1)
                {
                    PlayerPrefs.SetString("LevelTwo","T");
                    PlayerPrefs.SetInt("Level",2);
					PlayerPrefs.SetString("CarTwoUnlock","T");

                }
                else if(PlayerPrefs.GetInt("Level") == 2)
                {
                    PlayerPrefs.SetString("LevelThree", "T");
                    PlayerPrefs.SetInt("Level", 3);
					PlayerPrefs.SetString("CarThreeUnlock","T");
                }
                else if(PlayerPrefs.GetInt("Level") == 3)
                {
                    PlayerPrefs.SetString("LevelFour", "T");
                    PlayerPrefs.SetInt("Level", 4);
					PlayerPrefs.SetString("CarFourUnlock","T");
                }
                else if(PlayerPrefs.GetInt("Level") == 4)
                {
                    PlayerPrefs.SetString("LevelFive", "T");
                    PlayerPrefs.SetInt("Level", 5);
					PlayerPrefs.SetString("CarFiveUnlock","T");
                }
               
                // The countdown stops with the race, so it can't reach zero and show game over
                // during the three-second wait.
                StopCoroutine("timeLeft");
                StartCoroutine("Wait");

                
            }

        }
    }
    IEnumerator Wait()
    {
        // WaitForSeconds runs on scaled time, so this delay has to finish before timeScale is set
        // to 0 below.
        yield return new WaitForSeconds(3);
        AdsManager.Instance.ShowUnityAd();
        levelComplete.SetActive(true);
        Time.timeScale = 0;
    }
    IEnumerator timeLeft()
    {
        // Checkpoints can raise timer during a wait; the loop ends only once it has dropped to 0,
        // which then starts WaitTime.
        while (timer > 0)
        {
             yield return new WaitForSeconds(1);
			timer = timer - 1;
			laptimeText.text = timer.ToString();
        }
		if(timer == 0)
		{
			StartCoroutine("WaitTime");			
		}

    }
    IEnumerator WaitTime()
    {
        // Game over appears two seconds after the timer hits zero, before timeScale freezes the
        // scene.
        yield return new WaitForSeconds(2);
        AdsManager.Instance.ShowHeyzapAd();
        GameOver.SetActive(true);
        Time.timeScale = 0;
    }


    void LoadLevelTwoResources()
    {
        // Level 2 gives mat5 texture b and every other material texture a.
        mat1.SetTexture("_MainTex", a);
        mat2.SetTexture("_MainTex", a);
        mat3.SetTexture("_MainTex", a);
        mat4.SetTexture("_MainTex", a);
        mat5.SetTexture("_MainTex", b);
        mat6.SetTexture("_MainTex", a);
        mat7.SetTexture("_MainTex", a);


        Instantiate(Resources.Load("Turn Signs"));
        // FindChild needs a direct child named "Snow" under this object.
        transform.FindChild("Snow").gameObject.SetActive(true);
        RenderSettings.skybox = sky2;
    }
    void LoadLevelThreeResources()
    {
        mat1.SetTexture("_MainTex", c);
        mat2.SetTexture("_MainTex", c);
        mat3.SetTexture("_MainTex", c);
        mat4.SetTexture("_MainTex", c);
        mat5.SetTexture("_MainTex", c);
        mat6.SetTexture("_MainTex", c);
        mat7.SetTexture("_MainTex", c);
        Instantiate(Resources.Load("Turn Signs"));
        RenderSettings.skybox = sky1;
        // Level 3 dims the light to 0.5 and level 5 sets it to 1; levels 1, 2 and 4 leave whatever
        // intensity it has.
        dirLight.intensity = 0.5f;
        RenderSettings.ambientIntensity = 0.2f;
    }
    void LoadLevelFourResources()
    {
        mat1.SetTexture("_MainTex", d);
        mat2.SetTexture("_MainTex", d);
        mat3.SetTexture("_MainTex", d);
        mat4.SetTexture("_MainTex", d);
        mat5.SetTexture("_MainTex", d);
        mat6.SetTexture("_MainTex", d);
        mat7.SetTexture("_MainTex", d);

        Instantiate(Resources.Load("Turn Signs2"));
        RenderSettings.skybox = sky3;
    }
    void LoadLevelFiveResources()
    {
        mat1.SetTexture("_MainTex", c);
        mat2.SetTexture("_MainTex", c);
        mat3.SetTexture("_MainTex", c);
        mat4.SetTexture("_MainTex", c);
        mat5.SetTexture("_MainTex", c);
        mat6.SetTexture("_MainTex", c);
        mat7.SetTexture("_MainTex", c);

        Instantiate(Resources.Load("Turn Signs2"));
        RenderSettings.skybox = sky4;
        dirLight.intensity = 1f;
        RenderSettings.ambientIntensity = 0.2f;
        transform.FindChild("Rain").gameObject.SetActive(true);
    }
    public void StoreObjects()
    {
        // GameObject.Find only returns active objects, so all five are looked up before three are
        // deactivated; afterwards only Start and checkCollider1 are active.
        startPos = GameObject.Find("Start");
        EndPos = GameObject.Find("FinishCollider");
        check1 = GameObject.Find("checkCollider1");
        check2 = GameObject.Find("checkCollider2");
        check3 = GameObject.Find("checkCollider3");
        EndPos.SetActive(false);
        check2.SetActive(false);
        check3.SetActive(false);

    }
}
