/*
 * Deals kick damage from a trigger that sits under the player. The hit lands when the animator's
 * Kick bool is true and the parent PlayerScript's oneattime time has passed. An Enemy-tagged
 * collider loses 20 from its AI hp, or, without an AI, from the CatchBulletStudent on its HitBox
 * child. The enter and stay callbacks share this rule, and each hit pushes the shared time half a
 * second ahead, so steady contact deals at most one hit per 0.5 s.
 */
using UnityEngine;

public class Kicktrigger : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// Hashes are computed once so animator lookups need no string per call.
    /// </summary>
    int Kick = Animator.StringToHash("Kick");
    int Walk = Animator.StringToHash("Walk");
    int Jump = Animator.StringToHash("Jump");
    int wpnholding = Animator.StringToHash("WeaponHolding");

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        Transform parent = gameObject.transform.parent;
        if(collision.tag == "Enemy" && anim.GetBool(Kick) == true && Time.time > gameObject.transform.parent.GetComponent<PlayerScript>().oneattime) ///Enemy kicking
        {
            if (collision.GetComponent<AI>() != null)
                collision.GetComponent<AI>().hp -= 20;
            else if (collision.transform.Find("HitBox").GetComponent<CatchBulletStudent>() != null)
            {
                Debug.Log("KICK");
                collision.transform.Find("HitBox").GetComponent<CatchBulletStudent>().HP -= 20;
            }
            // A hit at t = 2.0 sets 2.5, and both callbacks refuse further kicks until Time.time
            // passes it.
            parent.GetComponent<PlayerScript>().oneattime = Time.time + .5f;
        }
    }
    /// <summary>
    /// Same rule as the stay callback, applied on the first frame of contact.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Enemy" && anim.GetBool(Kick) == true && Time.time > gameObject.transform.parent.GetComponent<PlayerScript>().oneattime) ///Enemy kicking
        {
            if (collision.GetComponent<AI>() != null)
                collision.GetComponent<AI>().hp -= 20;
            else if (collision.transform.Find("HitBox").GetComponent<CatchBulletStudent>() != null)
            {
                Debug.Log("KICK");
                collision.transform.Find("HitBox").GetComponent<CatchBulletStudent>().HP -= 20;
            }
            gameObject.transform.parent.GetComponent<PlayerScript>().oneattime = Time.time + .5f;
        }
    }
}
