/*
 * Melee hitbox for the player: on trigger entry, the animator two levels up decides the hit. Swing
 * deals 20 to 24 and Throw 15 to 49 (integer ranges exclude the maximum). Each hit goes to the
 * first script found in this order: AI, GoatBoss, MilitaryAIScript, then a BoarScript on the
 * target's first child. Floating yellow text appears only when one of these matched. Damage
 * applies only on entry, so staying inside a collider does not repeat it.
 */
using UnityEngine;

public class Damage : MonoBehaviour {
    Animator anim;
	// Use this for initialization
	void Start () {
        anim = transform.parent.parent.GetComponent<Animator>();
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        // No tag check is made; any collider carrying one of these scripts can be hit.
        if (anim.GetBool("Swing"))
        {
            int dmg = Random.Range(20, 25);
            if(collision.GetComponent<AI>() != null)
            {
                collision.GetComponent<AI>().hp -= dmg;
                GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(dmg.ToString(), gameObject.transform, Color.yellow);
            }
            else { 
                if(collision.GetComponent<GoatBoss>() != null)
                {
                    collision.GetComponent<GoatBoss>().hp -= dmg;
                    GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(dmg.ToString(), gameObject.transform, Color.yellow);
                }
                else
                {
                    if (collision.GetComponent<MilitaryAIScript>() != null)
                    {
                        collision.GetComponent<MilitaryAIScript>().hp -= dmg;
                        GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(dmg.ToString(), gameObject.transform, Color.yellow);
                    }
                    else if (collision.transform.childCount > 0 && collision.transform.GetChild(0).GetComponent<BoarScript>() != null)
                    {
                        collision.transform.GetChild(0).GetComponent<BoarScript>().hp -= dmg;
                        GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(dmg.ToString(), gameObject.transform, Color.yellow);
                    }
                }
            }
        }

        // Separate from the Swing check, so if both flags are set one entry applies two hits.
        if (anim.GetBool("Throw"))
        {
            int dmg2 = Random.Range(15, 50);
            if (collision.GetComponent<AI>() != null)
            {
                collision.GetComponent<AI>().hp -= dmg2;
                GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(dmg2.ToString(), gameObject.transform, Color.yellow);
            }
            else
            {
                if (collision.GetComponent<GoatBoss>() != null)
                {
                    collision.GetComponent<GoatBoss>().hp -= dmg2;
                    GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(dmg2.ToString(), gameObject.transform, Color.yellow);
                }
                else
                {
                    if (collision.GetComponent<MilitaryAIScript>() != null)
                    {
                        collision.GetComponent<MilitaryAIScript>().hp -= dmg2;
                        GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(dmg2.ToString(), gameObject.transform, Color.yellow);
                    }
                    else if (collision.transform.childCount > 0 && collision.transform.GetChild(0).GetComponent<BoarScript>() != null)
                    {
                        collision.transform.GetChild(0).GetComponent<BoarScript>().hp -= dmg2;
                        GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(dmg2.ToString(), gameObject.transform, Color.yellow);
                    }
                }
            }
        }
    }
}
