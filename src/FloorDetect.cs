/*
 * Keeps the parent PlayerScript's canjump in step with contact against Floor-tagged colliders.
 */
using UnityEngine;

public class FloorDetect : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Like the other two handlers, only a Floor contact enables jumping.
        if (collision.tag == "Floor")
        {
            transform.parent.GetComponent<PlayerScript>().canjump = true;
        }

        
    }
    /// <summary>
    /// Sets the flag again every physics step, so canjump comes back after the player leaves one
    /// floor piece while still touching another.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Floor")
        {
            
            transform.parent.GetComponent<PlayerScript>().canjump = true;

            

        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Floor")
        {
           
            transform.parent.GetComponent<PlayerScript>().canjump = false;

            
              
        }

    }

    
}
