/*
 * Applies a boar's bite: while the player stays inside this trigger and the parent BoarScript is
 * attacking, a delayed hit deals 4 to 6 damage.
 */
using System.Collections;
using UnityEngine;

public class BoarDamageScript : MonoBehaviour
{
    BoarScript b;
    GameObject currentobj;
    bool on;
    // Start is called before the first frame update
    void Start()
    {
        b = transform.parent.GetComponent<BoarScript>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // on blocks a new hit until the pending one finishes, so damage lands at most once per
            // 0.3 s.
            if (!on)
            {
                if (transform.parent.GetComponent<BoarScript>().attack)
                {
                    currentobj = collision.gameObject;
                    StartCoroutine(DoDamage(Random.Range(4,7), collision.gameObject));
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            currentobj = null;
        }
    }

    IEnumerator DoDamage(float damage, GameObject plr)
    {
        on = true;
        yield return new WaitForSeconds(0.3f);
        // currentobj is cleared when the player leaves, so a player who exits during the 0.3 s
        // delay takes no damage.
        if (currentobj != null)
        {
            currentobj.GetComponent<PlayerScript>().Health -= damage;
            GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(damage.ToString(), plr.transform, Color.red);
        }
        on = false;
    }
}
