/*
 * Moves a boar's parent object back and forth between waypoints and charges the player once hurt.
 * Start appends the sibling targets Target1 and Target2 found under the grandparent; FixedUpdate
 * then patrols, switches waypoint when stuck, and decides each step whether to attack. Once hp
 * falls below 1 the script rewards the player's inventory, schedules the parent's destruction and
 * disables itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoarScript : MonoBehaviour {
    public float speed;
    int current;
    public float hp;
    bool turn;
    public bool attack;
    float ypos;
    public List<Transform> target = new List<Transform>();
    List<int> lastpos = new List<int>();
    float time = 1;

    // Start is called before the first frame update
    void Start() {
        hp = 250;
        // Chosen before the two targets are appended, so with an empty inspector list it is always
        // 0.
        current = Random.Range(0, target.Count);
        ypos = transform.position.y;

        target.Add(transform.parent.parent.Find("Target1"));
        target.Add(transform.parent.parent.Find("Target2"));
        speed = 3;
    }

    // Update is called once per frame
    void FixedUpdate() {

        transform.parent.GetComponent<Animator>().SetFloat("HP", hp);
        if (hp < 1)
        {
            // Disabling the script here stops later FixedUpdate calls, so the inventory slot is
            // incremented only once.
            Destroy(transform.parent.gameObject, 5);
            Canvas Inv = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().inventory;
            Inv.GetComponent<Inventory>().items[5]++;
            this.enabled = false;
            attack = false;
            return;
        }

        if (hp > 0 && attack == false)
        {
            // When the boar's x equals the target's x neither branch moves it; the stuck check
            // below then moves on to the next waypoint.
            if (target[current].position.x - transform.position.x > 0)
            {
                if (transform.position.x < target[current].position.x)
                {
                    transform.parent.position += new Vector3(speed * Time.deltaTime, 0, 0);
                    if (transform.position.x > target[current].position.x)
                    {
                        // Advances as soon as the move steps past the target, wrapping through the
                        // list.
                        current = (current + 1) % target.Count;
                    }
                }
            }
            else
            {
                if (target[current].position.x - transform.position.x < 0)
                {
                    if (transform.position.x > target[current].position.x)
                    {
                        transform.parent.position -= new Vector3(speed * Time.deltaTime, 0, 0);
                        if (transform.position.x < target[current].position.x)
                        {
                            current = (current + 1) % target.Count;
                        }
                    }
                }
            }
            if (transform.position.x - target[current].position.x < 0)
            {
                GetComponent<SpriteRenderer>().flipX = true;
            }
            else
            {
                GetComponent<SpriteRenderer>().flipX = false;
            }

            // Every 2 s, checks the recorded integer x positions. Repeated equal values mean the
            // boar is stuck, so it switches to the next waypoint.
            if (time < Time.time)
            {
                // lastpos holds one integer x per step; turn becomes true while neighbours match
                // and stays so if all match, while the first differing pair resets turn, clears
                // the list and stops the scan.
                for (int i = 0; i < lastpos.Count; i++)
                {
                    if (i - 1 >= 0 && lastpos[i] == lastpos[i - 1])
                    {
                        turn = true;
                    }
                    else if (i - 1 >= 0)
                    {
                        turn = false;
                        lastpos.Clear();
                        break;
                    }
                }
                if (turn)
                {
                    current = (current + 1) % target.Count;
                }
                time = Time.time + 2;
            }
            // Cast to int, so sub-unit movement still counts as standing still.
            lastpos.Add((int)transform.position.x);

        }
        else if(hp > 0 && attack == true)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            Debug.Log(player);
            if (player.transform.position.x - transform.parent.position.x < 0)
            {
                // The goal keeps the parent's own y, so the charge is horizontal only.
                Vector2 direction = new Vector2(player.transform.position.x, transform.parent.position.y);
                // With speed 0.007 and a 0.02 s step, the factor is 0.007 × 0.02 × 300 = 0.042,
                // covering about 4% of the gap each step.
                transform.parent.position = Vector2.Lerp(transform.parent.position, direction, speed * Time.deltaTime * 300);
            }
            else
            {
                Vector2 direction = new Vector2(player.transform.position.x, transform.parent.position.y);
                transform.parent.position = Vector2.Lerp(transform.parent.position, direction, speed * Time.deltaTime * 300);
            }

            if (transform.parent.position.x - player.transform.position.x < 0)
            {
                GetComponent<SpriteRenderer>().flipX = true;
            }
            else
            {
                GetComponent<SpriteRenderer>().flipX = false;
            }

        }

        // Any damage triggers the check. The boar attacks unless the player is past every target.
        if (hp < 250)
        {
            // Slows patrol movement and sets the charge rate used above.
            speed = 0.007f;
            Transform player = GameObject.FindGameObjectWithTag("Player").transform;
            for (int i = 0; i < target.Count; i++)
            {
                // attack ends true as soon as the player is at or left of any target; it stays
                // false only if the player is right of every one.
                if (player.position.x > target[i].position.x)
                {
                    attack = false;
                }
                else
                {
                    attack = true;
                    break;
                }
            }

            if (attack == false)
            {
                speed = 3;
                // Leaving range restores full hp and patrol speed, so damage dealt before the
                // player got past the targets is undone.
                hp = 250;
            }
        }
    }
}
