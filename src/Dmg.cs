/*
 * Reduces a Player-tagged object's health by dmg while it stays in this trigger, at most once
 * every 1.5 s.
 */
using UnityEngine;

public class Dmg : MonoBehaviour
{
    public float canAttac;
    public float dmg;

    private void OnTriggerStay2D(Collider2D other)
    {

        if (other.gameObject.tag == "Player" && Time.time > canAttac)
        {


            other.gameObject.GetComponentInChildren<PlayerScript>().Health = other.gameObject.GetComponentInChildren<PlayerScript>().Health - dmg;
            // For example, a hit at 10 s blocks the next hit until after 11.5 s.
            canAttac = Time.time + 1.5f;
            
        }

    }

}
