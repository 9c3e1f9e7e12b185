/*
 * Keeps about four boars, loaded from the "Boar" resource, as children of this object. Four are
 * spawned at once at random x between the targ[0] and targ[1] positions, at y -2.5. Every 5
 * seconds, one more is added if fewer than four remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBoars : MonoBehaviour
{
    GameObject boar;
    public Transform[] targ;
    void Start()
    {
        boar = Resources.Load<GameObject>("Boar");
        for (int i = 0; i<4; i++){
            Vector3 pos = new Vector3(Random.Range(targ[0].position.x,targ[1].position.x),-2.5f,0);
            GameObject babayaga = Instantiate(boar, pos, Quaternion.identity);
            babayaga.transform.SetParent(this.gameObject.transform);
        }
        StartCoroutine(spawn(5));
    }

    IEnumerator spawn(float time){
         // The enabled check runs once per pass, so disabling the component ends the coroutine,
         // and it does not restart when the component is enabled again.
         while (this.enabled){
            int boarcount = 0;
            yield return new WaitForSeconds(time);
            for (int i = 0; i < this.transform.childCount; i++)
            {
                // Instantiated copies are named "Boar(Clone)", which still contains "Boar", so
                // both the first four and later spawns are counted.
                if (this.transform.GetChild(i).name.Contains("Boar")){
                    boarcount++;
                }
            }
            // At most one boar is added per 5-second pass, even if several are missing.
            if (boarcount < 4){
                Vector3 pos = new Vector3(Random.Range(targ[0].position.x,targ[1].position.x),-2.5f,0);
                GameObject babayaga = Instantiate(boar, pos, Quaternion.identity);
                babayaga.transform.SetParent(this.gameObject.transform);
            }
         }
    }
}
