/*
 * Lets the player start an NPC conversation from inside this trigger, which sits on a child of the
 * NPC. When MainCharacter enters, exit is cleared, the interact prompt is shown and
 * DialogueManager.npc is pointed at the parent. Pressing E while inside passes dialogue, the
 * portrait and the parent to StartDialogue. Leaving clears npc, ends the dialogue and hides the
 * prompt, portrait and shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;
    private GameObject plr;

    public Coroutine waitforclick;

    public Image characterimg;

    public Text interact;

    /// <summary>
    /// Quest stage that DialogueManager.EndDialogue reads, and that the boss and quest scripts
    /// advance.
    /// </summary>
    public int dialogueset; 

    public Canvas shop;

    /// <summary>
    /// True while the player is outside; it starts true, so E does nothing before the player
    /// enters.
    /// </summary>
    bool exit = true;



    public void TriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue, characterimg, transform.parent.gameObject);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && exit == false)
        {
           

            TriggerDialogue();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "MainCharacter" )
        {
            exit = false;
            plr = other.gameObject;
            interact.enabled = true;
            


            FindObjectOfType<DialogueManager>().npc = transform.parent.gameObject;
            
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {

        if (other.name == "MainCharacter")
        {
            FindObjectOfType<DialogueManager>().npc = null;

            Debug.Log("EXIT");
            FindObjectOfType<DialogueManager>().EndDialogue();
            interact.enabled = false;
            plr = null;
            exit = true;

            characterimg.enabled = false;

            // Stops the stored click-wait coroutine, if any, once the player has left.
            if (waitforclick != null)
            {
                StopCoroutine(waitforclick);
                waitforclick = null;
            }

            if (shop != null)
            {
                shop.enabled = false;
            }



        }
    }




  
}
