/*
 * Moves the player through a door with a fade and switches cameras. Start collects the Camera
 * children of cameras, enables only "Main Camera" and makes it CameraFollor's current camera.
 * While MainCharacter stands in the unlocked trigger, E starts Opendoor: it plays Fade, waits one
 * second, teleports the player to Door and plays Fade1. An inside door then enables the camera
 * named like this object's parent and records that name as the player's HouseName; a door to the
 * outside restores the main camera and clears HouseName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpenDoor : MonoBehaviour
{
    // Start is called before the first frame update
    public Animator anim;
    public GameObject Door;
    bool triggerEntered;
    GameObject plr;
    public Text text;
    public bool totheoutside;
    public int HouseNr;
    bool canentertimer;
    public bool locked;

    public List<Camera> cams;
    Camera maincam;
    public GameObject cameras;
    void Start()
    {
        canentertimer = true;
        cams = new List<Camera>();
        // cams[i] is read with the child index, so every child of cameras is expected to carry a
        // Camera.
        for (int i = 0; i < cameras.transform.childCount; i++)
        {
            if (cameras.transform.GetChild(i).GetComponent<Camera>() != null)
            {
                cams.Add(cameras.transform.GetChild(i).gameObject.GetComponent<Camera>());

            }
            if (cams[i].name == "Main Camera")
            {
                maincam = cams[i];
                maincam.gameObject.GetComponent<CameraFollor>().currentcam = cams[i];
                cams[i].enabled = true;
            }
            else
            {
                cams[i].enabled = false;
            }
        }

    }
    // Update is called once per frame
    void Update()
    {
        // All conditions must hold together; a locked door ignores E even with the player inside.
        if (plr != null && Input.GetKeyDown(KeyCode.E) && triggerEntered && canentertimer && !locked && plr.name == "MainCharacter")
        {
            StartCoroutine(Opendoor());
        }
    }



    private void OnTriggerEnter2D(Collider2D other)
    {
        triggerEntered = true;
        // A locked door shows the "Locked" text beside the prompt instead of the prompt itself.
        if(!locked)
        {
            text.enabled = true;
        }else
        {
            text.transform.parent.Find("Locked").GetComponent<Text>().enabled = true;
        }
        if (other.name == "MainCharacter")
        {
            plr = other.gameObject;
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        triggerEntered = false;
        text.enabled = false;
        text.transform.parent.Find("Locked").GetComponent<Text>().enabled = false;
        // The player is kept while a transition runs, so the move after the fade still finds it.
        if (other.name == "MainCharacter" && canentertimer)
        {
            plr = null;
        }
    }
    IEnumerator Opendoor()
    {
        ///Play Anim
        anim.Play("Fade");
        // Cleared during the wait so extra E presses start no more transitions.
        canentertimer = false;
        yield return new WaitForSeconds(1f);
        canentertimer = true;
        // The teleport happens after the one-second fade, while the screen is covered.
        plr.transform.position = Door.transform.position;
        anim.Play("Fade1");
        if (!totheoutside)
        {
            ///Fix Camera
            Camera.main.enabled = false;
            // Only the first camera named after this door's parent is enabled; if none matches,
            // none is switched on.
            for (int i = 0; i < cams.Count; i++)
            {
                if (cams[i].gameObject.name == this.transform.parent.name)
                {
                    maincam.GetComponent<CameraFollor>().currentcam = cams[i];
                    cams[i].enabled = true;
                    break;
                }
            }
            if (plr != null)
                plr.GetComponent<PlayerScript>().HouseName = gameObject.transform.parent.name;
            // Entering this one named house also enables the GoatBoss component when that object
            // exists.
            if (gameObject.transform.parent.name == "SexDungeon" && GameObject.Find("GoatBoss") != null)
                GameObject.Find("GoatBoss").GetComponent<GoatBoss>().enabled = true;
        }
        else
        {
            // Disables whichever interior camera CameraFollor tracks and turns the main camera
            // back on.
            maincam.GetComponent<CameraFollor>().currentcam.enabled = false;
            maincam.enabled = true;
            plr.GetComponent<PlayerScript>().HouseName = string.Empty;
        }



    }
    /// <summary>
    /// Lock and Unlock only set the flag; the prompt texts follow on the next trigger enter.
    /// </summary>
    public void Unlock()
    {
        locked = false;
    }
    public void Lock()
    {
        locked = true;
    }
}
