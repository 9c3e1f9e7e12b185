/*
 * Runs one enemy: while hp is positive, a non-UFO walks at speed, keeps desp facing the player and
 * swaps between sprites s1 and s2, and an object named "UFO" instead drifts its parent toward the
 * player. Once hp drops to zero or below, Death runs a single time: it may drop an item, lowers
 * the alive count on the GM's Waves, disables the collider and destroys the object two seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI : MonoBehaviour
{
    /// <summary>
    /// Overwritten by a tag lookup at the start of every Update, so any inspector value is
    /// replaced.
    /// </summary>
    public GameObject player;
    public Transform desp;
    private float canTurn;
    public Sprite s1, s2;
    public float turn;
    public float canChange;
    public float hp;
    public float maxhp;
    public float speed;
    public bool dead;
    public float downorup;
    public bool up;
    public GameObject ammoitem;
    public GameObject meditem;
    public GameObject gm;
    int numbr;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GM");
    }

    // Update is called once per frame
    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (hp > 0)
        {
            if (gameObject.name == "UFO")
            {
                // A new Startoffset starts on every live frame; each waits 1.5 s and then shifts
                // the parent once by 0.025, so drifting begins 1.5 s after spawn and continues
                // frame by frame.
                StartCoroutine(Startoffset());

            }
            else
            {
                transform.Translate(Vector2.left * speed * Time.deltaTime);
                // Both checks share the canTurn cooldown, so desp flips at most once per 0.5 s
                // even if the player keeps crossing.
                if (desp.position.x < player.transform.position.x && Time.time > canTurn)
                {
                    canTurn = Time.time + 0.5f;
                    desp.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                if (desp.position.x > player.transform.position.x && Time.time > canTurn)
                {
                    canTurn = Time.time + 0.5f;
                    desp.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
                // turn alternates between 1 and 2, and canChange holds each sprite for 1.5 s; any
                // other turn value stops the swapping.
                if (turn == 1f && Time.time > canChange)
                {
                    GetComponent<SpriteRenderer>().sprite = s1;
                    turn = 2f;
                    canChange = Time.time + 1.5f;
                }
                else
                {
                    if (turn == 2f && Time.time > canChange)
                    {
                        GetComponent<SpriteRenderer>().sprite = s2;
                        turn = 1f;
                        canChange = Time.time + 1.5f;
                    }
                }
            }
        }
        else
        {
            if (!dead)
            {
                // dead is set at the start of Death, so this coroutine starts only once although
                // Update keeps running.
                StartCoroutine(Death());
            }
        }
    }

    IEnumerator Death()
    {
        dead = true;
        ammo();
        gm.GetComponent<Waves>().alive -= 1;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        if (gameObject.name == "UFO")
        {
            // Only the FreezePositionY bit is cleared, so the body can move vertically while its
            // other constraints stay.
            gameObject.GetComponent<Rigidbody2D>().constraints &= ~RigidbodyConstraints2D.FreezePositionY;
        }
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    void ammo()
    {
        // Next excludes its upper bound: a UFO draws 1 to 3, giving ammo (2) and med (3) one
        // chance in three each; other enemies draw 1 to 14, one in fourteen each.
        System.Random rnd = new System.Random();
        if (gameObject.name == "UFO")
        {
            numbr = rnd.Next(1, 4);
        }
        else
        {
            numbr = rnd.Next(1, 15);
        }
        if (numbr == 2)
        {
            Instantiate(ammoitem, gameObject.transform.position, gameObject.transform.rotation);
        }
        else
        {
            if (numbr == 3)
            {
                Instantiate(meditem, gameObject.transform.position, gameObject.transform.rotation);
            }
        }

    }

    IEnumerator Startoffset()
    {
        yield return new WaitForSeconds(1.5f);
        // A tie in x moves the parent left.
        if (player.transform.position.x > transform.parent.transform.position.x)
        {
            yield return new WaitForSeconds(0.05f);
            transform.parent.transform.position += new Vector3(0.025f, 0, 0);

        }
        else
        {
            if (player.transform.position.x <= transform.parent.transform.position.x)
            {
                yield return new WaitForSeconds(0.05f);
                transform.parent.transform.position -= new Vector3(0.025f, 0, 0);
            }
        }

    }
}
