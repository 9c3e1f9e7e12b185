/*
 * Sets MainCharacter's health and every entry of its maxammo array to 9999.
 */
using UnityEngine;

public class Haxor : MonoBehaviour
{
    public void Hax()
    {

        
        GameObject.Find("MainCharacter").GetComponent<PlayerScript>().Health = 9999;


        for (int i = 0; i < GameObject.Find("MainCharacter").GetComponent<PlayerScript>().maxammo.Length; i++)
        {
            GameObject.Find("MainCharacter").GetComponent<PlayerScript>().maxammo[i] = 9999; 
           
        }
      

    }
}
