/*
 * Works like the enemy hitbox but damages the parent GoatBoss: UZI 10, AK 25, RPG 200. A rocket's
 * explosion plays its sound, hides its sprite after 0.2 s, then loses 0.1 volume every 0.1 s until
 * destroyed.
 */
using System.Collections;
using UnityEngine;

public class CatchBulletGoat : MonoBehaviour
{
    public GameObject exp;
    GameObject explosion;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "UZI")
        {
            gameObject.transform.parent.gameObject.GetComponent<GoatBoss>().hp -= 10f;
            Destroy(other.gameObject);
        }
        if (other.tag == "AK")
        {
            gameObject.transform.parent.gameObject.GetComponent<GoatBoss>().hp -= 25f;
            Destroy(other.gameObject);
        }
        if (other.tag == "RPG")
        {
            gameObject.transform.parent.gameObject.GetComponent<GoatBoss>().hp -= 200f;
            explosion = Instantiate(exp, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);

            // Each coroutine gets its own explosion, so overlapping rockets fade and destroy both.
            StartCoroutine(Explosive(explosion));
        }
    }

    IEnumerator Explosive(GameObject explosion)
    {
        explosion.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.2f);
        explosion.GetComponent<SpriteRenderer>().enabled = false;

        while (explosion.GetComponent<AudioSource>().volume > 0)
        {
            explosion.GetComponent<AudioSource>().volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
            // Destroy takes effect at frame end, so the loop condition can still read the volume,
            // finds it at 0 and exits.
            if (explosion.GetComponent<AudioSource>().volume <= 0)
            {
                Destroy(explosion);
            }
        }
    }
}
