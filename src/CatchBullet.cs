/*
 * Child hitbox that converts bullets into damage on its parent's AI hp by tag: UZI 10, AK 25, RPG
 * 200, destroying the projectile. A rocket also spawns exp at its position, plays its sound, hides
 * its sprite after 0.2 s, fades the volume in 0.1 steps every 0.1 s and then destroys it.
 */
using System.Collections;
using UnityEngine;

public class CatchBullet : MonoBehaviour {
    public GameObject exp;
    GameObject explosion;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Separate ifs, but one collider carries a single tag, so at most one branch runs.
        if (other.tag == "UZI")
        {
            gameObject.transform.parent.gameObject.GetComponent<AI>().hp = gameObject.transform.parent.gameObject.GetComponent<AI>().hp - 10f;
            Destroy(other.gameObject);
        }
        if (other.tag == "AK")
        {
            gameObject.transform.parent.gameObject.GetComponent<AI>().hp = gameObject.transform.parent.gameObject.GetComponent<AI>().hp - 25f;
            Destroy(other.gameObject);
        }
        if (other.tag == "RPG")
        {
            gameObject.transform.parent.gameObject.GetComponent<AI>().hp -= 200;
            explosion = Instantiate(exp, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);

            // Each coroutine gets its own explosion, so a second rocket within the fade does not
            // take over the first one's.
            StartCoroutine(Explosive(explosion));
        }
    }

    IEnumerator Explosive(GameObject explosion)
    {
        explosion.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.2f);
        explosion.GetComponent<SpriteRenderer>().enabled = false;

        // From volume 1 this takes about ten steps, roughly one second.
        while (explosion.GetComponent<AudioSource>().volume > 0)
        {
            explosion.GetComponent<AudioSource>().volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        if (explosion.GetComponent<AudioSource>().volume <= 0)
        {
            Destroy(explosion);

        }
    }
}
