/*
 * On touching the Player, adds ammo to one randomly chosen maxammo entry: 70 for index 0, 60 for
 * index 1 or 3 for index 2, then destroys itself.
 */
using UnityEngine;

public class PickUp : MonoBehaviour
{
    float maxammo;
    public float reward;
    int numbr;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            // Integer Random.Range excludes the upper bound, so any index can be drawn; an index
            // above 2 adds nothing, yet the pickup is still consumed.
            numbr = Random.Range(0, collision.gameObject.GetComponent<PlayerScript>().maxammo.Length);
            if (numbr == 0)
            {
                collision.gameObject.GetComponent<PlayerScript>().maxammo[numbr] += 70;
            }
            else if(numbr == 1)
            {
                collision.gameObject.GetComponent<PlayerScript>().maxammo[numbr] += 60;
            }
            else if (numbr == 2)
            {
                collision.gameObject.GetComponent<PlayerScript>().maxammo[numbr] += 3;
            }



            Destroy(gameObject);
        }
    }
}
