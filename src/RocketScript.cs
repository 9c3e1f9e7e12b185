/*
 * While it is enabled and not stopped, it damages an Enemy-tagged collider it overlaps and starts
 * an explosion. Explosive spawns the exp object and sets stop after 0.01 s, so later overlaps are
 * ignored. It hides the explosion's sprite at 0.2 s, then fades its sound and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketScript : MonoBehaviour
{
    public GameObject exp;
    bool stop;
    float damage;
    bool once;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(gameObject.GetComponent<RocketScript>().enabled && !stop)
        {
            if (gameObject.transform.parent.tag == "RPG")
            {
                // Integer Random.Range gives 150 to 199; under any other parent, damage keeps its
                // previous value, which starts at 0.
                damage = Random.Range(150, 200);
            }
            if (collision.tag == "Enemy")
            {
                GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(damage.ToString(), gameObject.transform, Color.yellow);
                if(collision.GetComponent<AI>() != null)
                {
                    collision.GetComponent<AI>().hp -= damage;

                }
                else if (collision.GetComponent<MilitaryAIScript>() != null)
                {
                    collision.GetComponent<MilitaryAIScript>().hp -= damage;
                }
                else if (collision.GetComponent<GoatBoss>() != null)
                {
                    collision.GetComponent<GoatBoss>().hp -= damage;
                }
                StartCoroutine(Explosive());
            }


            

        }
        
    }
    IEnumerator Explosive()
    {
        if (!stop)
        {
            GameObject explosion = Instantiate(exp, transform.position, transform.rotation);
            // Overlaps that come before stop is set can start more than one explosion; once lets
            // only the first play its sound.
            if (!once)
            {
                explosion.GetComponent<AudioSource>().Play();
                once = true;
            }

            yield return new WaitForSeconds(0.01f);
            stop = true;
            yield return new WaitForSeconds(0.19f);
            explosion.GetComponent<SpriteRenderer>().enabled = false;
            // Lowers the volume by 0.1 every 0.1 s, so from 1 it reaches 0 in about 1 s, after
            // which the object is destroyed.
            for (int i = 0; explosion.GetComponent<AudioSource>().volume > 0; i++)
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
}
