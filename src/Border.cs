/*
 * Fades a sprite in while an object named "Player" enters this trigger and fades it out when it
 * leaves. Awake makes the sprite transparent first, and each trigger event starts a coroutine that
 * sets the SpriteRenderer alpha every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Border : MonoBehaviour {


    private void Awake()
    {
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("border: " + other.name);

        // The match is by GameObject name, so only an object named exactly "Player" starts a fade.
        if (other.name == "Player")
        {


            StartCoroutine(TurnColor());
        }
        
        
    }


    IEnumerator TurnColor()
    {

        float alpha = 0;
        float timer = 2;

        // The timer falls by dt from 2, so the loop runs 2 seconds. Alpha rises by dt/2 and ends
        // at 1.
        while (timer > 0)
        {
            alpha += Time.deltaTime / 2;
            timer -= Time.deltaTime;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
            yield return null;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "Player")
        {
            

            StartCoroutine(TurnColorZero());
        }
    }
    /// <summary>
    /// The fade starts from the current alpha. Because the timer falls by dt/2, the loop runs four
    /// seconds: from alpha 1, zero is reached after two seconds and the value keeps falling, so the
    /// final line sets it back to exactly 0.
    /// </summary>
    IEnumerator TurnColorZero()
    {

        float alpha = GetComponent<SpriteRenderer>().color.a;
        float timer = 2;

        while (timer > 0)
        {
            alpha -= Time.deltaTime / 2;
            timer -= Time.deltaTime / 2;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
            yield return null;
        }

        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }



    List<PlayerController> testR()
    {
        List<PlayerController> players = new List<PlayerController>();



        return players;
    }
}
