/*
 * Heals the Player by reward on collision, caps Health at maxHP, and destroys itself.
 */
using UnityEngine;

public class PickupMEDS : MonoBehaviour
{
    public float maxhp;
    public float hp;
    public float reward;

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            float hpcurr = collision.gameObject.GetComponent<PlayerScript>().Health;
            float amahp = collision.gameObject.GetComponent<PlayerScript>().maxHP;
            collision.gameObject.GetComponent<PlayerScript>().Health = collision.gameObject.GetComponent<PlayerScript>().Health + reward;

            // Subtracting hpcurr - maxHP from hpcurr leaves maxHP, so 80 + 50 with maxHP 100 ends
            // at 100.
            if(collision.gameObject.GetComponent<PlayerScript>().Health > amahp)
            {
                float dif = hpcurr - amahp;
                hpcurr -= dif;
                collision.gameObject.GetComponent<PlayerScript>().Health = hpcurr;
            }
            Destroy(gameObject);
        }
    }
}
