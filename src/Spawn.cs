/*
 * Drops copies of enemy at this object's position on a timer, drawing from the shared Waves
 * counters on gm. Each drop takes one from currentwaveamount and adds one to alive. The starting
 * interval is 3 seconds for "Speedster", 2 for "Desperado" and 10 for "UFO"; other names keep the
 * values set in the Inspector.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public float rdy;
    public GameObject enemy;
    public float dropspeed;
    public GameObject gm;
    public float alive;
    public float previous;
    // Start is called before the first frame update
    void Start()
    {
        alive = gm.GetComponent<Waves>().alive;
        if(enemy.name == "Speedster"){
            dropspeed = 3;
            rdy = Time.time + dropspeed;
        } else if (enemy.name == "Desperado"){
            dropspeed = 2;
            rdy = Time.time + dropspeed;
        } else if (enemy.name == "UFO"){
            dropspeed = 10;
            rdy = Time.time + dropspeed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        alive = gm.GetComponent<Waves>().alive;
        // Nothing drops until the delay has passed and the current wave still has enemies left to
        // place.
        if (Time.time > rdy && gm.GetComponent<Waves>().currentwaveamount > 0){
     
            Instantiate(enemy, base.gameObject.transform.position, base.gameObject.transform.rotation);
            gm.GetComponent<Waves>().currentwaveamount = gm.GetComponent<Waves>().currentwaveamount-1;
            gm.GetComponent<Waves>().alive = gm.GetComponent<Waves>().alive+1;
             // The interval shrinks only on the first drop of a new round, by round × 0.1. A
             // Speedster goes from 3 to 2.9 in round 1 and to 2.7 in round 2.
             if (previous != gm.GetComponent<Waves>().round){
                dropspeed = dropspeed-gm.GetComponent<Waves>().round*0.1f;
                previous = gm.GetComponent<Waves>().round;
             }
             // The interval never goes below 0.2 seconds.
             if (dropspeed < 0.2f){dropspeed = 0.2f;}
             Debug.Log(dropspeed);
             rdy = Time.time + dropspeed;
        }
    }
}
