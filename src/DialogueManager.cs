/*
 * Runs the dialogue panel shared by the NPCs and applies quest effects when a conversation closes.
 * StartDialogue opens the panel through the animator's IsOpen flag, shows the portrait, records
 * the character in npc and queues the sentences. Each DisplayNextSentence call dequeues one
 * sentence and types it one character per frame; an empty queue ends the dialogue. EndDialogue
 * hides the portrait, closes the panel and acts on the dialogueset stage of the DialogueTrigger on
 * the npc's first child. DialogueTrigger also writes npc when the player enters or leaves its
 * range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public Text nameText;
    public Text dialogueText;
    public Animator anim;

    private Image currentimg;

    public Queue<string> sentences;
    

    public GameObject npc;

    public GameObject sexdungeondoor;

    public BoxCollider2D southborder;

    public Canvas shop;

    public GameObject goatquestcomplete;

    public Text currentquest;

    public GameObject jarnroritem;

    public GameObject inventory;



    // Start is called before the first frame update
    void Start()
    {
        // The queue exists only after Start has run, so StartDialogue needs Start first.
        sentences = new Queue<string>();
       
    }


    public void StartDialogue(Dialogue dialogue, Image charimg, GameObject character)
    {
        anim.SetBool("IsOpen", true);

        nameText.text = dialogue.name;

        currentimg = charimg;
        currentimg.enabled = true;

        npc = character;

        // Drops any sentences left over from a conversation that closed early.
        sentences.Clear();

        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }


        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        // A dialogue with no sentences opens and closes in the same call.
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        string sentence = sentences.Dequeue();
        // Stops a sentence that is still typing, so the next one starts cleanly and two coroutines
        // never write to the text together.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence(string sentence)
    {
       

        dialogueText.text = string.Empty;
        foreach (char letter in sentence.ToCharArray())
        {
        


            
                dialogueText.text += letter;
            

            yield return null;
        }

    }

    public void EndDialogue()
    {

        // EndDialogue also runs when the player walks away, which can happen before any dialogue
        // has set the portrait.
        if (currentimg != null)
            currentimg.enabled = false;



        anim.SetBool("IsOpen", false);





        if (npc != null)
        {


            if (npc.name == "Sivrin")
            {



                // Stage 0 unlocks the door and tags the player's UZI child as Weapon. The tag
                // check keeps this to a single time.
                if (npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset == 0 && !GameObject.FindGameObjectWithTag("Player").transform.Find("UZI").tag.Equals("Weapon"))
                {

                    sexdungeondoor.GetComponent<OpenDoor>().locked = false;
                    GameObject.FindGameObjectWithTag("Player").transform.Find("UZI").tag = "Weapon";
                }
                else if (npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset == 1 && southborder != null)
                    Destroy(southborder.gameObject);


                else if (npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset == 2 && !GameObject.FindGameObjectWithTag("Player").transform.Find("Järnrör").tag.Equals("Weapon"))
                {
                    // Stage 2 grants Järnrör in the same way, replaces the lines with the tusk
                    // question and moves the stage to 3.
                    currentquest.text = string.Empty;
                    GameObject.FindGameObjectWithTag("Player").transform.Find("Järnrör").tag = "Weapon";
                    npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Clear();

                    npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Have you collected 5 tusks yet?");

                    npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset = 3;
                }
                else if (npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset == 3 && inventory.GetComponent<Inventory>().items[5] >= 5)
                {

                    // Stage 3 takes five from item slot 5; for example, 7 becomes 2. It then sets
                    // the thank-you line and stage 4.
                    inventory.GetComponent<Inventory>().items[5] -= 5;

                    npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Clear();

                    npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Thank you my friend.");

                    npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset = 4;

                }



            }


            if (npc.name == "MerchantCharacter" && npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset == 1)
            {
                // At stage 1, the merchant's conversation opens the shop when it ends.
                shop.enabled = true;


            }

            if (npc.name == "Imam" && npc.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset == 0)
            {
                // Enabling this collider makes GoatQuestTurnIn start counting goats and updating
                // this quest text.
                goatquestcomplete.GetComponent<BoxCollider2D>().enabled = true;
                currentquest.text = "Pick up five goats and return them to the imam. 0/5";

               
            }

        }


       




    }
    
}
