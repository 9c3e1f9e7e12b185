/*
 * Each frame, the encounter is on only while every child of the sibling "NPCS" object has a
 * MilitaryAIScript speed of exactly 5, and the door stays locked while it is on. Once "NPCS" has
 * no children left, a one-time reward pays 200 money, unlocks the door, fires the "Confetti"
 * trigger and plays the win sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SchoolEncounter : MonoBehaviour
{
    public GameObject plr;
    public GameObject inv;
    bool encounteron;
    public GameObject door;
    public Animator anim;
    public GameObject npcs;
    public AudioSource win;
    
    bool givemoney = true;
    void Start()
    {
    }

    void Update()
    {
        if (npcs.transform.childCount > 0){
            for (int i = 0; i < this.transform.parent.Find("NPCS").childCount; i++)
            {
                // The loop stops at the first child not at speed 5, so speeds 5, 5, 3 leave the
                // encounter off.
                if (this.transform.parent.Find("NPCS").GetChild(i).GetComponent<MilitaryAIScript>().speed != 5){
                    encounteron = false;
                    break;
                } else {
                    encounteron = true;
                }
            }
        }
        // givemoney drops to false here, so the reward fires only once.
        if (this.transform.parent.Find("NPCS").childCount<1 && givemoney){
            encounteron = false;
            givemoney = false;
            inv.GetComponent<Inventory>().money += 200f;
            door.GetComponent<OpenDoor>().locked = false;
            Debug.Log("Unlocked: "+door.GetComponent<OpenDoor>().locked);
            anim.SetTrigger("Confetti");
            win.Play();
        }
        // The lock is rewritten every frame, so it always follows encounteron.
        if (encounteron){
            door.GetComponent<OpenDoor>().locked = true;
        } else {
            door.GetComponent<OpenDoor>().locked = false;
        }
    }
}
