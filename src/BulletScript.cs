/*
 * Resolves a bullet hit: on entering an Enemy or Boss trigger, shows the damage as floating text,
 * subtracts it from the first matching script on the target and destroys the bullet. Damage
 * depends on the bullet object's name; any other name keeps the previous value, which starts at 0.
 * Colliders with other tags leave the bullet alive.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    float damage;

    // Start is called before the first frame update
    void Start()
    {
        // Every bullet calls Initialize on the TextFloatController of "_GM" when it spawns.
        GameObject.Find("_GM").GetComponent<TextFloatController>().Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (gameObject.name == "UZI")
        {
            // Integer Random.Range excludes the maximum: UZI deals 6 to 8 and AK 25 to 34.
            damage = Random.Range(6, 9);
        }
        else
        {
            if (gameObject.name == "AK")
            {
                damage = Random.Range(25, 35);
            }
        }
        if (collision.tag == "Enemy" || collision.tag == "Boss")
        {
            GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(damage.ToString(), gameObject.transform, Color.yellow);
            // Only the first matching script in this order takes damage: AI, MilitaryAIScript,
            // GoatBoss, then a boar's child.
            if (collision.GetComponent<AI>() != null)
            {
                collision.GetComponent<AI>().hp -= damage;
            }
            else
            {
                if (collision.GetComponent<MilitaryAIScript>() != null)
                {
                    collision.GetComponent<MilitaryAIScript>().hp -= damage;
                }
                else
                {
                    if (collision.GetComponent<GoatBoss>() != null)
                    {
                        collision.GetComponent<GoatBoss>().hp -= damage;
                    }
                    else
                    {
                        // Fallback for a boar, whose script sits on the first child.
                        if (collision.transform.childCount > 0 && collision.transform.GetChild(0).GetComponent<BoarScript>() != null)
                        {
                            collision.transform.GetChild(0).GetComponent<BoarScript>().hp -= damage;
                        }
                    }
                }
            }
            Destroy(gameObject);
        }
    }
}
