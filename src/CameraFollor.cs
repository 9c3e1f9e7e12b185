/*
 * Keeps the camera locked to the character's x every frame while easing its y toward 0 past campos
 * or toward 0.8 before it, at 1 unit per second, with z held at -10. The "Leaves" canvas under ui
 * is shown only before campos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollor : MonoBehaviour
{
    public bool indoor;
    GameObject plr;
    float minposX;
    float maxposX;
    float posY = 0.8f;
    public Camera currentcam;
    float posZ = -10;
    public GameObject campos;
    public GameObject ui;

    // Start is called before the first frame update
    void Start()
    {
        plr = GameObject.Find("MainCharacter");
        currentcam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x > campos.transform.position.x)
        {
            ui.transform.Find("Leaves").GetComponent<Canvas>().enabled = false;
            // Setting x and z first leaves MoveTowards to change only y.
            transform.position = new Vector3(plr.transform.position.x, transform.position.y, posZ);
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(plr.transform.position.x, 0, posZ), 1 * Time.deltaTime);
        }
        else
        {
            ui.transform.Find("Leaves").GetComponent<Canvas>().enabled = true;
            transform.position = new Vector3(plr.transform.position.x, transform.position.y, posZ);
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(plr.transform.position.x, posY, posZ), 1 * Time.deltaTime);
        }

    }

    IEnumerator Delay(GameObject child)
    {
        // Enables the child's Animator half a second after the call.
        yield return new WaitForSeconds(0.5f);
        child.GetComponent<Animator>().enabled = true;
    }
}
