/*
 * Walks a character between target transforms along x, at a random speed between 1 and 2. It faces
 * the way it moves and steps to the next target, wrapping round, when it reaches one. A check once
 * a second on truncated x samples switches the target early when all samples since the last change
 * are equal.
 */
using System.Collections.Generic;
using UnityEngine;

public class MuslimAIScript : MonoBehaviour
{
    public float speed;
    int current;
    public List<Transform> target = new List<Transform>();
    List<int> lastpos = new List<int>();
    float time = 1f;
    bool turn;
    // Start is called before the first frame update
    void Start()
    {
        speed = Random.Range(1f, 2f);
        // target must hold at least one transform.
        current = Random.Range(0, target.Count);
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x != target[current].position.x)
        {
            transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
            Vector3 pos = new Vector3(target[current].position.x, transform.position.y, transform.position.z);
            Vector3 newpos = Vector3.MoveTowards(transform.position, pos, speed * Time.deltaTime);
            GetComponent<Rigidbody2D>().MovePosition(newpos);
            if (transform.position.x - target[current].position.x < 0)
            {
                transform.rotation = Quaternion.identity;
            }
            else
            {
                transform.rotation = new Quaternion(0, 180f, 0, 0);
            }
        }
        else
        {
            current = (current + 1) % target.Count;
        }
        if (time < Time.time)
        {
            // Samples 2,2,2 keep turn true; 2,3 sets it false and clears the list.
            for (int i = 0; i < lastpos.Count; i++)
            {
                if(i - 1 >= 0 && lastpos[i] == lastpos[i - 1])
                {
                    turn = true;
                }
                else if(i - 1 >= 0)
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
                // The next stuck check runs one second later.
                time = Time.time + 1f;
        }
        lastpos.Add((int)transform.position.x);
    }
}
