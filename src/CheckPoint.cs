/*
 * Runs a countdown from 50. lapTime subtracts one per second, each Car-tagged collider entering
 * this trigger adds 50, and Update shows the value every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CheckPoint : MonoBehaviour
{
    public Text laptimeText;
    private int timer = 50;
    void Update ()
    {
        laptimeText.text = timer.ToString();
    }
    void Start()
    {
        StartCoroutine("lapTime");

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Car"))
        {
            Debug.Log("Hello");
            timer = timer + 50;
        }
        
    }

    IEnumerator lapTime()
    {
        
        // The loop ends once timer reaches zero, so time added after that is not counted down.
        while (timer > 0) {
            yield return new WaitForSeconds(1);
            timer = timer - 1;
        }
    }
}
