/*
 * Moves a rigidbody horizontally between target points at 5 units per second, advancing to the
 * next one when its x matches. The rotation is mirrored while heading to index 1 and reset
 * otherwise. Once per second the same integer-x history check as the boar's detects standing still
 * and skips to the next target.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoatScript : MonoBehaviour {

    public Transform[] target;
    int current;
    float speed;
    bool turn;
    List<int> lastpos = new List<int>();
    float time = 1;


    // Use this for initialization
    void Start () {
        speed = 5;
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.position.x != target[current].position.x)
        {
            transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
            Vector3 pos = new Vector3(target[current].position.x, transform.position.y, transform.position.z);
            // MoveTowards lands exactly on the target x once within one step, which makes the
            // equality test above succeed.
            Vector3 next = Vector3.MoveTowards(transform.position, pos, speed * Time.deltaTime);
            GetComponent<Rigidbody2D>().MovePosition(next);

            if (current == 1)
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
            current = (current + 1) % target.Length;
        }

        if (time < Time.time)
        {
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
                current = (current + 1) % target.Length;
            }
            time = Time.time + 1;
        }
        // Recorded every frame, so the list grows until a differing pair clears it.
        lastpos.Add((int)transform.position.x);
    }
}
