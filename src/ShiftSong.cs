/*
 * When "MainCharacter" enters this trigger, the "_GM" AudioSource crossfades to this zone's clip.
 * Entering again while that clip is playing crossfades back to the background song recorded at
 * Start. Each fade lowers the volume by 0.01 per frame to zero, swaps the clip and plays it, then
 * raises the volume back to the level recorded at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShiftSong : MonoBehaviour
{
    private AudioSource gm;
    public AudioClip clip;
    private AudioClip bgsong;
    private float maxvol;

    void Start()
    {
        // bgsong and maxvol are taken once here, so they reflect _GM's clip and volume at the
        // moment this component starts.
        gm = GameObject.Find("_GM").GetComponent<AudioSource>();
        bgsong = gm.clip; 
        maxvol = gm.volume;
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "MainCharacter"){
            // A fade still running is stopped, so two fades never work against each other.
            StopAllCoroutines();
            if (gm.clip != clip){
                StartCoroutine(Change(clip));
            } else {
                gm.clip = clip;
                // With a null zone clip that is already current, nothing is faded.
                if (clip!=null){
                    StartCoroutine(Change(bgsong));
               }
            }
        }
    }

    IEnumerator Change(AudioClip song){
        // At 0.01 per frame, a volume of 1 needs about 100 frames to fade out and another 100 to
        // fade back in.
        while (gm.volume > 0){
            gm.volume -= 0.01f;
            yield return new WaitForEndOfFrame();
        }

        gm.clip = song;
        gm.Play();
        
        while (gm.volume < maxvol){
            gm.volume += 0.01f;
            yield return new WaitForEndOfFrame();
        }
    }

}
