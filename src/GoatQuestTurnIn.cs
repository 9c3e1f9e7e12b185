/*
 * Runs the turn-in point of the goat quest, a trigger placed among the goat objects under one
 * parent. While its collider is enabled, Update counts captured sibling goats for the quest text.
 * Goats entering the trigger are collected separately. Once five distinct goats are in and the
 * player has entered, the reward runs a single time: 1000 money, Imam stage 1, Sivrin's stage
 * raised with new lines, the goats destroyed and this object removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoatQuestTurnIn : MonoBehaviour
{
    private GameObject plr;

    public GameObject imam;

    public UnityEngine.UI.Text currentquest;

    private GameObject goatObj;

    /// <summary>
    /// Goats that entered this trigger decide completion; nmbrgoats only feeds the displayed count.
    /// </summary>
    private List<GameObject> goats = new List<GameObject>();

    private List<GameObject> nmbrgoats = new List<GameObject>();

    public UnityEngine.Animator confetti;



    // Start is called before the first frame update
    void Start()
    {
        goatObj = transform.parent.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        

        // DialogueManager enables this collider after the Imam's stage 0 conversation, and
        // counting runs only while it is enabled.
        if(gameObject.GetComponent<BoxCollider2D>().enabled)
        {
            for(int i = 0; i < goatObj.transform.childCount; i++)
            {
                if(goatObj.transform.GetChild(i).tag == "Goat" && goatObj.transform.GetChild(i).GetComponent<QuestGoatScript>().captured)
                {

                    // Each captured goat is counted once, so three captured goats show 3/5 on
                    // every later frame.
                    if(!nmbrgoats.Contains(goatObj.transform.GetChild(i).gameObject))
                    nmbrgoats.Add(goatObj.transform.GetChild(i).gameObject);
                    
                }
            }


            currentquest.text = "Pick up five goats and return them to the imam. " + nmbrgoats.Count + "/5";
        }



        // goats holds distinct goats, and the payout waits until the player has entered.
        if (goats.Count >= 5 && plr != null)
        {

            plr.GetComponent<PlayerScript>().inventory.GetComponent<Inventory>().money += 1000;
            imam.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset = 1;
            imam.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Clear();
            imam.transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Thanks friend! May Allah protect you.");

            currentquest.text = string.Empty;

            confetti.SetTrigger("Confetti");


            Transform sivrin = GameObject.FindGameObjectWithTag("Sivrin").transform;

            sivrin.GetChild(0).GetComponent<DialogueTrigger>().dialogueset += 1;
            sivrin.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Clear();


            sivrin.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Thank you for helping us out with the furious muslims. We couldn't do it without you.");
            sivrin.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("I therefore give you this powerful artifact, The Järnör. Use it to defeat the most fierce enemies in this universe. But beware this artifact can cause a lot of trouble.");
            sivrin.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("This weapon can be upgraded the more you progress in the game.");
            sivrin.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Go to the forest and kill some infected wild boars. Collect five tusks and return them to me. Don't ask any questions.");


            // Removes every sibling tagged Goat, whether it was delivered or not.
            for (int j = 0; j < transform.parent.childCount;j++)
            {
                if(transform.parent.GetChild(j).tag == "Goat")
                Destroy(transform.parent.GetChild(j).gameObject);
            }

            currentquest.text = "Head back to Sivrin.";


            // Removing this object stops Update, so the reward cannot run again.
            Destroy(gameObject);


        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider whose name contains "Goat" counts, each once.
        if(collision.name.Contains("Goat") && !goats.Contains(collision.gameObject))
        {
            goats.Add(collision.gameObject);      
           
        }

        // plr is kept once set, so the goats may arrive after the player has entered.
        if(collision.name == "MainCharacter")
        {
            plr = collision.gameObject;
        }


    


    }
}
