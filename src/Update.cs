/*
 * Each physics step, the player's ammo is shown as "current | max" while a UZI, AK or RPG is held,
 * and the text is hidden otherwise. The last weapon's name picks an index: 0 for UZI, 1 for AK, 2
 * for RPG.
 */
using UnityEngine;

public class Update : MonoBehaviour
{    
    public GameObject go;
    public UnityEngine.UI.Text txt;
    private int current;
    private int currentMAX;
    bool holdingwpn;

    void FixedUpdate()
    {
        holdingwpn = go.GetComponent<PlayerScript>().holdingwpn;

       if (go.GetComponent<PlayerScript>().lastwpn != null && go.GetComponent<PlayerScript>().lastwpn.name == "UZI"){

            // The index is used in both ammo and maxammo, so an AK reads ammo[1] and maxammo[1].
            current = 0; currentMAX = 0;
        } else if (go.GetComponent<PlayerScript>().lastwpn != null && go.GetComponent<PlayerScript>().lastwpn.name == "AK"){
            current = 1; currentMAX = 1;
        } else if (go.GetComponent<PlayerScript>().lastwpn != null && go.GetComponent<PlayerScript>().lastwpn.name == "RPG"){
            current = 2; currentMAX = 2;
        } else {
            // A null or unlisted last weapon hides the text even when PlayerScript reports one is
            // held.
            holdingwpn = false;
        }
        if(holdingwpn){
            base.gameObject.GetComponent<UnityEngine.UI.Text>().enabled = true;
        // The "0" format rounds to a whole number, so 12.6 shows as "13".
        string ammo = go.GetComponent<PlayerScript>().ammo[current].ToString("0");
        string maxammo = go.GetComponent<PlayerScript>().maxammo[currentMAX].ToString("0");
        txt.text = (ammo + " | " + maxammo);             
        } else {
            base.gameObject.GetComponent<UnityEngine.UI.Text>().enabled = false;
        }
    }
}
