/*
 * Fires bullets at "MainCharacter" while it is inside this trigger, at most one every 0.2 seconds.
 * The enter and stay handlers share the ready timestamp, so together they never exceed that rate.
 * Each bullet aims 1 unit below the character, is rotated along its direction, is launched from
 * the parent's position and is destroyed after 2 seconds.
 */
using UnityEngine;

public class Shoot : MonoBehaviour
{
    public GameObject bullet;
    float ready;
    GameObject other;
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        other = collision.gameObject;
        if (collision.name == "MainCharacter" && Time.time > ready){
            // The aim point sits 1 unit below the character's pivot.
            Vector3 target = new Vector3(collision.transform.position.x,collision.transform.position.y-1f,collision.transform.position.z);
            Vector3 direct = (target-this.transform.position).normalized; 
            // Atan2 turns the direction into a z rotation; a direction of (0, -1) gives -90
            // degrees.
            Quaternion q = Quaternion.Euler(0,0,Mathf.Atan2(direct.y,direct.x)*Mathf.Rad2Deg);
            // The bullet spawns at the parent's position, but its direction is measured from this
            // object's own position.
            GameObject bul = Instantiate(bullet, transform.parent.transform.position, q);
            // The speed scales with Time.deltaTime at the call; a delta of 0.02 gives 1000 × 0.02
            // = 20 units per second.
            bul.GetComponent<Rigidbody2D>().velocity = (target-this.transform.position).normalized*1000*Time.deltaTime;
            ready = Time.time+0.2f;
            Destroy(bul, 2f);
        }
    }

    /// <summary>
    /// The stay handler repeats the same shot, so a target that stays inside keeps being fired on
    /// after each cooldown.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        other = collision.gameObject;
        if (collision.name == "MainCharacter" && Time.time > ready){
            Vector3 target = new Vector3(collision.transform.position.x,collision.transform.position.y-1f,collision.transform.position.z);
            Vector3 direct = (target-this.transform.position).normalized; 
            Quaternion q = Quaternion.Euler(0,0,Mathf.Atan2(direct.y,direct.x)*Mathf.Rad2Deg);
            GameObject bul = Instantiate(bullet, transform.parent.transform.position, q);
            bul.GetComponent<Rigidbody2D>().velocity = (target-this.transform.position).normalized*1000*Time.deltaTime;
            ready = Time.time+0.2f;
            Destroy(bul, 2f);
        }
    }
}
