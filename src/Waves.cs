/*
 * On Start, each wave's enemy count is drawn from 6i+1 to 6i+4, because Next excludes its upper
 * bound; index 2 gives 13 to 16. NextWave then runs four rounds before spawning the goat boss
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Waves : MonoBehaviour
{
    public float[] waves ;
    public float alive;
    public float currentwaveamount;
    public GameObject goatboss;
    public GameObject bossdropper;
    public int round;
    public UnityEngine.UI.Text wavecounter;
 
    void Start()
    {
       System.Random ran = new System.Random();
       for (int i = 0; i < waves.Length; i++ ){
           waves[i] = ran.Next(6*i+1,6*i+5);
       }
       StartCoroutine(NextWave());
    }

    void Update()
    {
        
    }
    IEnumerator NextWave()
    {
        // waves needs at least four entries for rounds 0 to 3.
        while(round < 4){
            wavecounter.text = ("Wave: " + (round+1));
            // Spawn components take from currentwaveamount and raise alive, and this loop waits
            // for that count.
            currentwaveamount = waves[round];
            yield return new WaitForSeconds(1f);
            // alive is checked once per second, and the round only advances once it is 0 or less.
            while(alive>0){
               yield return new WaitForSeconds(1f);
            }    
            round += 1;
            yield return new WaitForSeconds(5f);
             
        }
        if (round==4){
           Instantiate(goatboss, bossdropper.transform.position, bossdropper.transform.rotation);
           // Raising round to 5 keeps the boss from spawning again.
           round = round +1;
        }
        
    }

}
