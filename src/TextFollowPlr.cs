/*
 * Each frame, this object is placed 1 unit above the object tagged "Player". An object named
 * "Enter" also hides its own Text once its first frame ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextFollowPlr : MonoBehaviour
{
    private GameObject plr;
    private float offset = 1;
    void Start()
    {
        plr = GameObject.FindGameObjectWithTag("Player");
        if(this.gameObject.name =="Enter"){
            StartCoroutine(Off());
        }
    }

    void Update()
    {
        this.transform.position = new Vector3(plr.transform.position.x, plr.transform.position.y+offset,plr.transform.position.z);
    }
    IEnumerator Off(){
        // The Text is hidden only after the end of the first frame, not at once.
        yield return new WaitForEndOfFrame();
        GetComponent<UnityEngine.UI.Text>().enabled = false;
    }
}
