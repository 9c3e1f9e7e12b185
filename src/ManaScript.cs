/*
 * Drives a mana bar and regenerates mana. A coroutine started in Start adds 1 to the player's mana
 * every half second, up to 100. Each frame the bar's x scale is set to mana/100, held at 0 for
 * empty or negative mana.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManaScript : MonoBehaviour
{
    PlayerScript plr;
    // Start is called before the first frame update
    void Start()
    {
        plr = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        StartCoroutine(RegMana());
    }

    // Update is called once per frame
    void Update()
    {
        if ((plr.mana / 100f) <= 0)
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(0f, 1f, 1f);
        else
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(plr.mana / 100f, 1f, 1f);        
    }
    System.Collections.IEnumerator RegMana()
    {
        while(true)
        {
            // At 99 mana rises to 100; at 100 it stays.
            if((plr.mana + 1) <= 100)
            plr.mana += 1;
            yield return new WaitForSeconds(.5f);
        }
    }
}
