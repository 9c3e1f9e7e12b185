/*
 * Runs a merchant's dialog. Entering the trigger records the collider's object as plr, and while
 * that object is MainCharacter the interact prompt shows and E toggles the dialog window. Opening
 * starts Dialog.Message on the _GM object with messages[1] when exalted is set, otherwise with
 * messages[0]. Closing, leaving the trigger or reopening first stops any running lastcoroutine and
 * waitforclick, so the old typing coroutine ends before a new one begins. Leaving also hides the
 * shop and dialog canvases and resets messageturn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Merchant : MonoBehaviour
{

    GameObject plr;
    public Text text, interact;
    public Canvas dialogwindow; public Canvas shop;
    bool open;
    public Image characterimg;

    public bool exit;
    public int messageturn;
    public Canvas inventory;
    public bool cantype;
    /// <summary>
    /// Handle of the running message coroutine, kept so it can be stopped on close, exit or
    /// restart.
    /// </summary>
    Coroutine lastcoroutine;
    /// <summary>
    /// Index 0 is used normally and index 1 when exalted is true, so the list needs one entry, or
    /// two once exalted is set.
    /// </summary>
    public List<string> messages;
    public Coroutine waitforclick;
    public bool exalted;
    // Start is called before the first frame update
    void Start()
    {
        cantype = true;        
    }

    // Update is called once per frame
    void Update()
    {
        if (plr != null)
        {
            // Any collider entering sets plr, so this name check keeps other objects from opening
            // the dialog.
            if (plr.name == "MainCharacter")
            {
                    interact.enabled = true;
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                    
                        // Pressing E always hides the inventory canvas, whether it opens or closes
                        // the dialog.
                        if (inventory.enabled)
                            inventory.enabled = false;
                        // The window's enabled state picks the toggle: an open window closes, a
                        // closed one opens.
                        if (dialogwindow.enabled)
                        {
                            open = false;
                            exit = true;
                            // Cleared so ShowDialog starts no message while closing.
                            cantype = false;
                            if (lastcoroutine != null)
                            {
                                StopCoroutine(lastcoroutine);
                                lastcoroutine = null;
                            }
                            if (waitforclick != null)
                            {
                                StopCoroutine(waitforclick);
                                waitforclick = null;
                            }
                        }
                        else
                        {
                            cantype = true;
                            open = true;
                            exit = false;
                        }
                        ShowDialog(open);
                    }    
                }


                
            }
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        exit = false;
        // The last collider to enter replaces plr, whatever it is.
        plr = other.gameObject;
        cantype = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        cantype = false;
        // Leaving resets the conversation to its first turn and hides every merchant UI element.
        messageturn = 0;
        interact.enabled = false;
        plr = null;
        exit = true;
        shop.enabled = false;
        dialogwindow.enabled = false;
        characterimg.enabled = false;
        
        if (lastcoroutine != null)
        {
            StopCoroutine(lastcoroutine);
            lastcoroutine = null;
        }
        if (waitforclick != null)
        {
            StopCoroutine(waitforclick);
            waitforclick = null;
        }
            
    }
    //Dialog System
    void ShowDialog(bool open)
    {
        dialogwindow.enabled = open;
        characterimg.enabled = open;
        // Text is cleared on open and on close, so a reopened window starts empty before the
        // coroutine writes to it.
        text.text = string.Empty;
        if (!open)
        {
            if (lastcoroutine != null)
            {
                StopCoroutine(lastcoroutine);
                lastcoroutine = null;
            }
            if (waitforclick != null)
            {
                StopCoroutine(waitforclick);
                waitforclick = null;
            }

        }
        else if(exalted)
        {
            if (lastcoroutine != null)
            {
                StopCoroutine(lastcoroutine);
                lastcoroutine = null;
            }
            if (waitforclick != null)
            {
                StopCoroutine(waitforclick);
                waitforclick = null;
            }
            // The exalted message is started regardless of cantype.
            lastcoroutine = StartCoroutine(GameObject.Find("_GM").GetComponent<Dialog>().Message(messages[1], gameObject));
        }
        else
        {
            // Update sets cantype true just before opening, so opening from E starts messages[0].
            if (cantype)
            {
                if (lastcoroutine != null)
                {
                    StopCoroutine(lastcoroutine);
                    lastcoroutine = null;
                }
                if (waitforclick != null)
                {
                    StopCoroutine(waitforclick);
                    waitforclick = null;
                }
                lastcoroutine = StartCoroutine(GameObject.Find("_GM").GetComponent<Dialog>().Message(messages[0], gameObject));
            }
        }
        
    }
}
