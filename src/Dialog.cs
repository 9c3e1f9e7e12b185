/*
 * Types a sentence one character at a time into the text of the Merchant component on the given
 * object, then decides what comes next from that Merchant's state. Message and WaitForClick share
 * the Merchant fields cantype, exit, messageturn and waitforclick. Message clears cantype while
 * typing, counts finished messages in messageturn, starts WaitForClick for the choice or dismissal
 * step, and then chains the next message. The parent object's name, MerchantCharacter or
 * QuestCharacter, selects the branch that runs in both coroutines.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class Dialog : MonoBehaviour
{
    private string currentmessage;

  

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
      
    }


    /// <summary>
    /// Each pass adds one character and waits 0.015 s, so a 40-character sentence takes about 0.6
    /// s. The exit flag stops typing, sets the text to a single space and clears the flag for the
    /// next run. A left mouse button release shows the whole sentence at once.
    /// </summary>
    public IEnumerator Message(string sentence, GameObject go)
    {
        go.GetComponent<Merchant>().cantype = false;
        char[] strComplete = sentence.ToCharArray();

        go.GetComponent<Merchant>().text.text = string.Empty;


        for (int i = 0; i < strComplete.Length; i++)
        {
            go.GetComponent<Merchant>().text.text += strComplete[i];

            if (go.GetComponent<Merchant>().exit)
            {
                go.GetComponent<Merchant>().text.text = " ";
                go.GetComponent<Merchant>().exit = false;

                break;
            }

            if (Input.GetMouseButtonUp(0))
            {
               
                go.GetComponent<Merchant>().text.text = sentence;
               
                break;
            }
           

            yield return new WaitForSeconds(0.015f);
        }

        // This counts every finished message, whether it was typed out, skipped or stopped. The
        // checks below read the value after the increment, so the first message sees 1.
        go.GetComponent<Merchant>().messageturn += 1;

        // For the merchant, a WaitForClick starts after every message and is stored in
        // waitforclick. For the quest character, it starts only after the third.
        if(go.transform.parent.name == "MerchantCharacter")
        {

            if(go.GetComponent<Merchant>().messageturn == 2 && go.GetComponent<Merchant>().exalted == true)
            {

                go.GetComponent<Merchant>().waitforclick = StartCoroutine(WaitForClick(go));
            }
            else
            {
                go.GetComponent<Merchant>().waitforclick = StartCoroutine(WaitForClick(go));
            }
             
           
        }

        if (go.GetComponent<Merchant>().messageturn == 3 && go.transform.parent.name == "QuestCharacter")
        {
            go.GetComponent<Merchant>().waitforclick = StartCoroutine(WaitForClick(go));

        }


        yield return new WaitForSeconds(0.05f);


        // Waits up to 500 steps of 0.01 s, about 5 s or longer at low frame rates. A left mouse
        // button release ends the wait early.
        for (int i = 0; i < 500; i++)
        {
            if (Input.GetMouseButtonUp(0))
            {
                break;

            }
            yield return new WaitForSeconds(0.01f);
        }



        yield return new WaitForSeconds(0.05f);

        // Set before the chaining below, so a chained message keeps cantype false while it types.
        go.GetComponent<Merchant>().cantype = true;

        // The merchant chains only from its first message to messages[2], and only when exalted.
        // The else branch belongs to the parent-name check, so only other characters step through
        // their messages in order.
        if (go.transform.parent.name == "MerchantCharacter")
        {
            if (go.GetComponent<Merchant>().messageturn == 1 && go.GetComponent<Merchant>().exalted)
            {
                StartCoroutine(Message(go.GetComponent<Merchant>().messages[2], go));
            }
        }



        

        else if (go.GetComponent<Merchant>().messageturn < go.GetComponent<Merchant>().messages.Count)
        {
            // Turn n shows messages[n]. With three messages, turns 1 and 2 show messages[1] and
            // messages[2], and the chain stops after turn 3.
            StartCoroutine(GameObject.Find("_GM").GetComponent<Dialog>().Message(go.GetComponent<Merchant>().messages[go.GetComponent<Merchant>().messageturn], go));
        }
    }



    /// <summary>
    /// Polls input every 0.01 s. For an exalted merchant, key 1 hides the window and portrait and
    /// opens the shop, and key 2 ends with no change. For a plain merchant, a mouse press hides the
    /// window and portrait. For the quest character, a mouse press hides them and opens the shop.
    /// </summary>
    public IEnumerator WaitForClick(GameObject go)
    {
        if (go.transform.parent.name == "MerchantCharacter")
        {
            //CHOICE SELECTION


            if (go.GetComponent<Merchant>().exalted)
            {
                


                while (!(Input.GetKey(KeyCode.Alpha1) && Input.GetKey(KeyCode.Alpha2)))
                {
                    if (Input.GetKey(KeyCode.Alpha1))
                    {
                        
                        go.GetComponent<Merchant>().dialogwindow.enabled = false;
                        go.GetComponent<Merchant>().characterimg.enabled = false;
                        go.GetComponent<Merchant>().shop.enabled = true;
                        break;
                    }
                    if (Input.GetKey("2"))
                    {

                        
                        break;
                    }

                    yield return new WaitForSeconds(0.01f);
                }

            }







            //NO CHOICE
            else
            {

              


                while (true)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        

                        go.GetComponent<Merchant>().dialogwindow.enabled = false;
                        go.GetComponent<Merchant>().characterimg.enabled = false;
                        break;
                    }
                    yield return new WaitForSeconds(0.01f);
                }



            }



        }
        else if (go.transform.parent.name == "QuestCharacter")
        {
            while (true)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    go.GetComponent<Merchant>().shop.enabled = true;
                    go.GetComponent<Merchant>().dialogwindow.enabled = false;
                    go.GetComponent<Merchant>().characterimg.enabled = false;
                    break;
                }
                if (Input.GetKey("2"))
                {


                    break;
                }

                yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
