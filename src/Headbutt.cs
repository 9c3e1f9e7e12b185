/*
 * Sets a Player-tagged object's health to 0 when it enters this trigger while the parent boss's hp
 * is above 0.
 */
using UnityEngine;

public class Headbutt : MonoBehaviour
{
    public float dmg;

    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" && transform.parent.GetComponent<GoatBoss>().hp > 0)
        {

            Debug.Log("headbutt1");
            other.GetComponent<PlayerScript>().Health = 0;

        }
    }
}
