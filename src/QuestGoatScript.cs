/*
 * Moves the object back and forth between the x positions of the target transforms at its own
 * height, flipping it to face the way it moves. Each physics step records its whole-number x; once
 * a second, if every recorded value matches, it counts as stuck and moves on to the next target.
 * After Capture sets captured, it stops wandering and eases toward the "MainCharacter" object
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestGoatScript : MonoBehaviour
{
    public float speed;
    int current;
    public bool captured;
    bool turn;
    /// <summary>
    /// Needs at least one entry, since both the start index and the modulo use the count.
    /// </summary>
    public List<Transform> target = new List<Transform>();
    List<int> lastpos = new List<int>();
    /// <summary>
    /// The next Time.time at which the stuck check runs; it starts at 1 s and moves forward by 1 s
    /// after each check.
    /// </summary>
    float time = 1;
    void Start()
    {
        // Float Range gives a speed of 3 to 5 units/s; integer Range excludes Count, so the start
        // index is always valid.
        speed = Random.Range(3f, 5f);
        current = Random.Range(0, target.Count);
    }

    void FixedUpdate()
    {
        if (!captured)
        {
            if (transform.position.x != target[current].position.x)
            {
                transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
                Vector3 temp = new Vector3(target[current].position.x, transform.position.y, transform.position.z);
                Vector3 position = Vector3.MoveTowards(transform.position, temp, speed * Time.deltaTime);

                GetComponent<Rigidbody2D>().MovePosition(position);

                if (transform.position.x - target[current].position.x < 0)
                {
                    transform.rotation = new Quaternion(0, 180, 0, 0);
                }
                else
                {
                    transform.rotation = Quaternion.identity;
                }


            }
            else
            {
                // Arrived: advance to the next target, wrapping to 0 after the last one.
                current = (current + 1) % target.Count;
            }

            if (time < Time.time)
            {
                for (int j = 0; j < lastpos.Count; j++)
                {

                    // The first differing pair clears the history. A turn happens only when every
                    // sampled whole-x position matched, meaning it was stuck for about one second.
                    if (j - 1 >= 0 && lastpos[j] == lastpos[j - 1])
                    {
                        turn = true;
                    }
                    else if (j - 1 >= 0)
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
                time = Time.time + 1;
            }

            // Truncated to an int, so 2.3 and 2.9 both record as 2, and slow movement within one
            // unit looks stuck.
            lastpos.Add((int)transform.position.x);
        }
        else if (captured)
        {
            GameObject Capturer = GameObject.Find("MainCharacter");

            if (Capturer.transform.position.x - transform.position.x < 0)
            {
                Vector3 temp = new Vector2(Capturer.transform.position.x, transform.position.y);
                // Lerp by speed * deltaTime: with speed 4 and a 0.02 s step, each step closes 8%
                // of the remaining gap.
                transform.position = Vector2.Lerp(transform.position, temp, speed * Time.deltaTime);
            }
            else
            {
                Vector3 temp = new Vector2(Capturer.transform.position.x, transform.position.y);
                transform.position = Vector2.Lerp(transform.position, temp, speed * Time.deltaTime);
            }

            if (transform.position.x - Capturer.transform.position.x < 0)
            {
                transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }

        }
    }
    public void Capture()
    {
        captured = true;
    }
}
