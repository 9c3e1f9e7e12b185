/*
 * Scales this bar's width to the player's Health over maxHP every frame. A coroutine started at
 * Start adds 1 Health every 0.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowHP : MonoBehaviour
{
    public GameObject player;
   
    void Start()
    {
        StartCoroutine(RegHP());
    }
    void Update()
    {
        float hp = player.GetComponentInChildren<PlayerScript>().Health;
        float maxhp = player.GetComponentInChildren<PlayerScript>().maxHP;
        // A zero or negative ratio collapses the bar to width 0.
        if (hp/maxhp <= 0){
            base.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0,1,1);
        } else {
            base.gameObject.GetComponent<RectTransform>().localScale = new Vector3(hp/maxhp,1,1);
       }
    }
    IEnumerator RegHP(){
        while(true){
            // Regeneration is capped at a fixed 100, not at maxHP: Health 99 rises to 100, but
            // Health 99.5 stays because 100.5 is over the cap.
            if (player.GetComponentInChildren<PlayerScript>().Health+1 <= 100){
                player.GetComponentInChildren<PlayerScript>().Health = player.GetComponentInChildren<PlayerScript>().Health + 1;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

}
