/*
 * Fuses and detonates a grenade from a child trigger. Trigger starts Ticking, which waits about
 * 2.5 s, shows the parent's explosion sprite and plays the sound. It damages MainCharacter if the
 * player was inside the trigger within the last 0.2 s, then hides the grenade and destroys it 3 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrenadeTrigger : MonoBehaviour
{
    private bool damageplr;

    private float inside;


    private void Start()
    {
        
        inside = Time.time;
    }


    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == "MainCharacter")
        {
            damageplr = true;
            // Each stay step moves the deadline 0.2 s ahead, so it stays later than Time.time only
            // while the player remains inside.
            inside = Time.time + 0.2f;

        }

    }


    public void Trigger()
    {
        StartCoroutine(Ticking());
    }

    public IEnumerator Ticking()
    {

        // Integer range, so damage is 40 to 49, chosen when the fuse starts.
        float damage = Random.Range(40, 50);

        yield return new WaitForSeconds(1);

        // 1 s plus 15 steps of 0.1 s gives a fuse of about 2.5 s.
        for (int i = 15; i > 0; i--)
        {

            yield return new WaitForSeconds(0.1f);

        }

        transform.transform.parent.transform.Find("Explosion").gameObject.GetComponent<SpriteRenderer>().enabled = true;


        transform.GetComponent<AudioSource>().Play();




       if (inside < Time.time)
        {
            damageplr = false;
        }


        if (damageplr == true)
        {
            damageplr = false;

            GameObject.Find("MainCharacter").gameObject.GetComponent<PlayerScript>().Health -= damage;

            GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(damage.ToString(), GameObject.Find("MainCharacter").transform, Color.red);


                    
        }


        yield return new WaitForSeconds(0.1f);


        transform.transform.parent.transform.Find("Explosion").gameObject.GetComponent<SpriteRenderer>().enabled = false;

        transform.parent.GetComponent<SpriteRenderer>().enabled = false;

        Destroy(transform.gameObject.transform.parent.gameObject, 3f);

    }



}
