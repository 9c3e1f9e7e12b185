/*
 * Makes this object's sprite flicker off and on twice, repeating at random gaps of 10 to 29
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flickering : MonoBehaviour
{
    private float rdy;



    private void Update()
    {
        


        // The integer overload excludes its upper bound, which gives 10 to 29.
        int randomtime = Random.Range(10, 30);

        if (rdy < Time.time)
        {
            

            // rdy starts at zero, so the first flicker is scheduled on the first frame.
            rdy = Time.time + randomtime;


            StartCoroutine(flick());
        }
    }
    
    /// <summary>
    /// After 1 s, the sprite goes off and on twice at 0.2 s steps and always ends enabled.
    /// </summary>
    IEnumerator flick()
    {
        yield return new WaitForSeconds(1f);
        //LIGHTING
        gameObject.transform.GetComponent<SpriteRenderer>().enabled = false;


        yield return new WaitForSeconds(0.2f);

        gameObject.transform.GetComponent<SpriteRenderer>().enabled = true;

        yield return new WaitForSeconds(0.2f);

        //OFFING
        

        gameObject.transform.GetComponent<SpriteRenderer>().enabled = false;

        yield return new WaitForSeconds(0.2f);

        gameObject.transform.GetComponent<SpriteRenderer>().enabled = true;

    }
}
