/*
 * Patrols between target transforms along x, at the height taken in Start. It faces its direction
 * of travel and moves to the next target, wrapping round, when it arrives. Once a second it checks
 * the recorded whole-number x positions, and if each sample equals the one before, it counts as
 * stuck and also switches target. hp starts at 50; below 50 speed becomes 5, and below 1 the
 * collider is disabled and the object is destroyed after three seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class MilitaryAIScript : MonoBehaviour
{
    public float speed;
    int current;
    public float hp;
    public List<Transform> target = new List<Transform>();
    List<int> lastpos = new List<int>();
    float time = 1f;
    bool turn;
    float ypos;
    // Start is called before the first frame update
    void Start()
    {
        hp = 50f;
        // target must hold at least one transform, since Update indexes it every frame.
        current = Random.Range(0, target.Count);
        ypos = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (hp < 1f)
        {
            GetComponent<BoxCollider2D>().enabled = false;
            Destroy(transform.gameObject,3f);
        }
            
        GetComponent<Animator>().SetFloat("Speed", speed);
        if (hp >= 1f)
        {
            if (transform.position.x != target[current].position.x)
            {
                transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
                Vector3 pos = new Vector3(target[current].position.x, ypos, transform.position.z);
                Vector3 newpos = Vector3.MoveTowards(transform.position, pos, speed * Time.deltaTime);
                GetComponent<Rigidbody2D>().MovePosition(newpos);
                // A negative difference means the target lies to the right, so the default
                // rotation is used; otherwise the 180-degree y rotation is applied.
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
                // Arrival needs an exact x match, which MoveTowards gives once the remaining
                // distance fits in one step; with 3 targets, index 2 wraps to 0.
                current = (current + 1) % target.Count;
            }
            if (time < Time.time)
            {
                // Samples 4,4,4 keep turn true and let the list keep growing; 4,5 sets turn false
                // and clears it; with under two samples turn keeps its last value.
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
                time = Time.time + 1f;
            }
            if (hp < 50f)
                speed = 5f;
            // x is truncated, so movement within one whole unit reads as standing still.
            lastpos.Add((int)transform.position.x);
        }
    }
}
