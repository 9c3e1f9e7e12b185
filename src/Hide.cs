/*
 * Hides this sprite once the parent's sprite is disabled; this code never shows it again.
 */
using UnityEngine;

public class Hide : MonoBehaviour
{

    private void Update()
    {
        

        if(gameObject.transform.parent.GetComponent<SpriteRenderer>().enabled == false)
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
