/*
 * Runs a five-car selection screen. The car on show is whichever clone named Car1 to Car5 is in
 * the scene, and the next and back handlers replace it with the neighbouring prefab loaded from
 * Resources, wrapping from 5 to 1 and from 1 to 5. Each swap also sets the lock overlay from
 * PlayerPrefs, the arrow images and fixed speed and handling figures. The confirm handler saves
 * the shown car's number under the "Car" key and removes its clone. If no clone is present, only
 * the confirm handler has any effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarsSelection : MonoBehaviour
{
    /// <summary>
    /// The sliders and the speed and handle labels display the shown car's stats. They are set in
    /// code on every swap.
    /// </summary>
    public Slider speedSlider;

    public Slider handlingSlider;

    public Text speed;
    public Text handle;
    /// <summary>
    /// Arrow-button images. After each swap, the next button shows the car that comes next and the
    /// back button shows the car before it. For example, with Car3 shown, next shows car4 and back
    /// shows car2.
    /// </summary>
    public Sprite car1;
    public Sprite car2;
    public Sprite car3;
    public Sprite car4;
    public Sprite car5;
    public Button nextCarbtn;
    public Button previousCarbtn;
    /// <summary>
    /// In the swap handlers, this overlay and SelectCarBtn.interactable are always set together.
    /// The select button is disabled exactly while the overlay is visible.
    /// </summary>
    public GameObject lockImage;
    /// <summary>
    /// Opened by onCarPanelNextclick. Nothing in this class closes it again.
    /// </summary>
    public GameObject levelPanel;
    public Button SelectCarBtn;

    void Start()
    {
       

    }

    /// <summary>
    /// Exactly one branch runs, chosen by the first clone found in the order Car1 to Car5.
    /// Instantiating Resources.Load("CarN") produces an object named "CarN(Clone)", which is the
    /// name the next click looks for. GameObject.Find only sees active objects, so an inactive
    /// clone counts as absent.
    /// </summary>
    public void onNextBtnClick()
    {
        if (GameObject.Find("Car1(Clone)"))
        {
            Destroy(GameObject.Find("Car1(Clone)"));
            Instantiate(Resources.Load("Car2"));
            // Unlock flags are strings, and only exactly "T" unlocks. Any other stored value, or a
            // key never set, leaves the car locked.
            if (PlayerPrefs.GetString("CarTwoUnlock").Equals("T"))
            {
                lockImage.SetActive(false);
                SelectCarBtn.interactable = true;
            }
            else
            {
                Debug.Log("lockcar2");
                lockImage.SetActive(true);
                SelectCarBtn.interactable = false;

            }
            // Example: moving from Car1 to Car2 sets next to car3, back to car1, speed to 200 and
            // handling to 35. The labels read the slider value after it is set, so a slider whose
            // range is narrower than the figure shows the clamped value.
            nextCarbtn.image.sprite = car3;
            previousCarbtn.image.sprite = car1;
            speedSlider.value = 200;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 35;
            handle.text = handlingSlider.value.ToString();
        }
        else if (GameObject.Find("Car2(Clone)"))
        {
            Destroy(GameObject.Find("Car2(Clone)"));
            Instantiate(Resources.Load("Car3"));
            if (PlayerPrefs.GetString("CarThreeUnlock").Equals("T"))
            {
                lockImage.SetActive(false);
                SelectCarBtn.interactable = true;
            }
            else
            {
                lockImage.SetActive(true);
                SelectCarBtn.interactable = false;
                Debug.Log("lockcar3");
            }

            nextCarbtn.image.sprite = car4;
            previousCarbtn.image.sprite = car2;
            speedSlider.value = 220;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 45;
            handle.text = handlingSlider.value.ToString();
            

        }
        else if (GameObject.Find("Car3(Clone)"))
        {
            Destroy(GameObject.Find("Car3(Clone)"));
            Instantiate(Resources.Load("Car4"));
            if (PlayerPrefs.GetString("CarFourUnlock").Equals("T"))
            {
                lockImage.SetActive(false);
                SelectCarBtn.interactable = true;
            }
            else
            {
                lockImage.SetActive(true);
                SelectCarBtn.interactable = false;
                Debug.Log("lockcar4");
            }

            nextCarbtn.image.sprite = car5;
            previousCarbtn.image.sprite = car3;
            speedSlider.value = 240;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 60;
            handle.text = handlingSlider.value.ToString();
           
        }
        else if (GameObject.Find("Car4(Clone)"))
        {
            Destroy(GameObject.Find("Car4(Clone)"));
            Instantiate(Resources.Load("Car5"));
            if (PlayerPrefs.GetString("CarFiveUnlock").Equals("T"))
            {
                lockImage.SetActive(false);
                SelectCarBtn.interactable = true;
            }
            else
            {
                lockImage.SetActive(true);
                SelectCarBtn.interactable = false;
                Debug.Log("lockcar5");
            }

            nextCarbtn.image.sprite = car1;
            previousCarbtn.image.sprite = car4;
            speedSlider.value = 260;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 75;
            handle.text = handlingSlider.value.ToString();
        }
        else if(GameObject.Find("Car5(Clone)"))
        {
            // Car5 wraps to Car1, which reads no unlock key. It is always shown unlocked with the
            // select button enabled, at speed 180 and handling 20.
            Destroy(GameObject.Find("Car5(Clone)"));
            Instantiate(Resources.Load("Car1"));
            lockImage.SetActive(false);
            SelectCarBtn.interactable = true;
            nextCarbtn.image.sprite = car2;
            previousCarbtn.image.sprite = car5;
            speedSlider.value = 180;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 20;
            handle.text = handlingSlider.value.ToString();
        }
       
    }
    /// <summary>
    /// Steps backwards, checking clones from Car5 down to Car1. Each target car gets the same
    /// unlock key, arrow images and stats as when it is reached going forward. For example, going
    /// back from Car5 to Car4 gives speed 240 and handling 60, with back showing car3.
    /// </summary>
    public void onBackCarClick()
    {
        if (GameObject.Find("Car5(Clone)"))
        {
            Destroy(GameObject.Find("Car5(Clone)"));
            Instantiate(Resources.Load("Car4"));
            if (PlayerPrefs.GetString("CarFourUnlock").Equals("T"))
            {
                lockImage.SetActive(false);
                SelectCarBtn.interactable = true;
            }
            else
            {
                lockImage.SetActive(true);
                SelectCarBtn.interactable = false;
                Debug.Log("lockcar4");
            }
           
            previousCarbtn.image.sprite = car3;
            nextCarbtn.image.sprite = car5;
            speedSlider.value = 240;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 60;
            handle.text = handlingSlider.value.ToString();
        }
        else if (GameObject.Find("Car4(Clone)"))
        {
            Destroy(GameObject.Find("Car4(Clone)"));
            Instantiate(Resources.Load("Car3"));
            if (PlayerPrefs.GetString("CarThreeUnlock").Equals("T"))
            {
                lockImage.SetActive(false);
                SelectCarBtn.interactable = true;
            }
            else
            {
                lockImage.SetActive(true);
                SelectCarBtn.interactable = false;
                Debug.Log("lockcar3");
            }
            previousCarbtn.image.sprite = car2;
            nextCarbtn.image.sprite = car4;
            speedSlider.value = 220;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 45;
            handle.text = handlingSlider.value.ToString();
        }
        else if (GameObject.Find("Car3(Clone)"))
        {
            Destroy(GameObject.Find("Car3(Clone)"));
            Instantiate(Resources.Load("Car2"));
            if (PlayerPrefs.GetString("CarTwoUnlock").Equals("T"))
            {
                lockImage.SetActive(false);
                SelectCarBtn.interactable = true;
            }
            else
            {
                Debug.Log("lockcar2");
                lockImage.SetActive(true);
                SelectCarBtn.interactable = false;
            }
            previousCarbtn.image.sprite = car1;
            nextCarbtn.image.sprite = car3;
            speedSlider.value = 200;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 35;
            handle.text = handlingSlider.value.ToString();

        }
        else if (GameObject.Find("Car2(Clone)"))
        {
            // As in the forward wrap, Car1 is enabled without checking any unlock key.
            Destroy(GameObject.Find("Car2(Clone)"));
            Instantiate(Resources.Load("Car1"));
            lockImage.SetActive(false);
            SelectCarBtn.interactable = true;
            previousCarbtn.image.sprite = car5;
            nextCarbtn.image.sprite = car2;
            speedSlider.value = 180;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 20;
            handle.text = handlingSlider.value.ToString();


        }
        else if (GameObject.Find("Car1(Clone)"))
        {
            // Car1 wraps back to Car5, which is gated by CarFiveUnlock.
            Destroy(GameObject.Find("Car1(Clone)"));
            Instantiate(Resources.Load("Car5"));
            if (PlayerPrefs.GetString("CarFiveUnlock").Equals("T"))
            {
                lockImage.SetActive(false);
                SelectCarBtn.interactable = true;
            }
            else
            {
                lockImage.SetActive(true);
                SelectCarBtn.interactable = false;
                Debug.Log("lockcar5");
            }
            previousCarbtn.image.sprite = car4;
            nextCarbtn.image.sprite = car1;
            speedSlider.value = 260;
            speed.text = speedSlider.value.ToString();
            handlingSlider.value = 75;
            handle.text = handlingSlider.value.ToString();
        }
    }

    /// <summary>
    /// Confirms the shown car. It opens the level panel, hides the lock overlay, stores the car's
    /// number as the "Car" int preference and destroys the clone. No unlock key is read here.
    /// </summary>
    public void onCarPanelNextclick()
    {
        levelPanel.SetActive(true);
        lockImage.SetActive(false);
        // Checked from Car5 down. If no clone is found, the panel still opens and "Car" keeps its
        // previous value.
        if (GameObject.Find("Car5(Clone)"))
        {
            PlayerPrefs.SetInt("Car", 5);
            Destroy(GameObject.Find("Car5(Clone)"));
        }
        else if (GameObject.Find("Car4(Clone)"))
        {
            PlayerPrefs.SetInt("Car", 4);
            Destroy(GameObject.Find("Car4(Clone)"));
        }
        else if (GameObject.Find("Car3(Clone)"))
        {
            PlayerPrefs.SetInt("Car", 3);
            Destroy(GameObject.Find("Car3(Clone)"));
        }
        else if (GameObject.Find("Car2(Clone)"))
        {
            PlayerPrefs.SetInt("Car", 2);
            Destroy(GameObject.Find("Car2(Clone)"));
        }
        else if (GameObject.Find("Car1(Clone)"))
        {
            PlayerPrefs.SetInt("Car", 1);
            Destroy(GameObject.Find("Car1(Clone)"));
        }
    }

}
