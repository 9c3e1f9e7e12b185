/*
 * Stores its own HP instead of a parent script: UZI subtracts 10, AK 25 and RPG 200 while
 * destroying the projectile, and a rocket also spawns a fading explosion. Below 1 HP the parent's
 * collider is disabled and the parent is destroyed three seconds later.
 */
using System.Collections;
using UnityEngine;

public class CatchBulletStudent : MonoBehaviour {
    public GameObject exp;
    GameObject explosion;
    public float HP;
	
	// Update is called once per frame
	void Update () {
        // Runs every frame while HP stays below 1, repeating the disable and destroy calls until
        // the parent is gone.
        if (HP < 1)
        {
            transform.parent.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            Destroy(transform.parent.gameObject, 3f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "UZI")
        {
            HP -= 10f;
            Destroy(other.gameObject);
        }
        if (other.tag == "AK")
        {
            HP -= 25f;
            Destroy(other.gameObject);
        }
        if (other.tag == "RPG")
        {
            HP -= 200;
            explosion = Instantiate(exp, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);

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
        }

        // Destroys the explosion once the fade loop ends with the volume at 0.
        if (explosion.GetComponent<AudioSource>().volume <= 0)
        {
            Destroy(explosion);

        }
    }
}
