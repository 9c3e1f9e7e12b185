/*
 * Spawns twenty pupils when the scene starts, ten from each of the first two pupil prefabs, and
 * lists them in npcs. Each is placed at a random x between minX and maxX, at the dropper's own y
 * and z. It is parented under the sibling object named "NPCS" and given a random speed. Its
 * MilitaryAIScript gets the sibling transforms "1T" and "2T" as targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class SchoolDropper : MonoBehaviour
{
    public List<GameObject> npcs = new List<GameObject>();
    public GameObject[] pupil;
    public float maxX;
    public float minX;

    void Start()
    {
        // The first batch uses pupil[0] with speeds from 2.01 to 3. The second batch uses
        // pupil[1], so the array needs at least two entries.
        for (int i = 0; i < 10; i++){
            float ran = Random.Range( maxX, minX);
            float ranSpeed = Random.Range(2.01f, 3f);
            Vector3 spawn = new Vector3(ran, this.transform.position.y, this.transform.position.z);
            Quaternion quat = Quaternion.identity;
            GameObject gameobj  = Instantiate(pupil[0], spawn, quat);
            // Find searches only the direct children of the dropper's parent, so "NPCS", "1T" and
            // "2T" must sit beside the dropper.
            gameobj.transform.parent = this.transform.parent.Find("NPCS");
            // Targets are appended in a fixed order, "1T" then "2T", to whatever targets the
            // prefab already holds.
            gameobj.GetComponent<MilitaryAIScript>().target.Add(this.transform.parent.Find("1T"));
            gameobj.GetComponent<MilitaryAIScript>().target.Add(this.transform.parent.Find("2T"));
            gameobj.GetComponent<MilitaryAIScript>().speed =ranSpeed; 
            npcs.Add(gameobj);
        }
        // The second batch differs only in its prefab and its lower speed floor of 1.5.
        for (int i = 0; i < 10; i++){
            float ran = Random.Range(maxX, minX);
            float ranSpeed = Random.Range(1.5f, 3f);
            Vector3 spawn = new Vector3(ran, this.transform.position.y,this.transform.position.z);
            Quaternion quat = Quaternion.identity;
            GameObject gameobj =  Instantiate(pupil[1], spawn, quat);
             
            gameobj.transform.parent = this.transform.parent.Find("NPCS");
            gameobj.GetComponent<MilitaryAIScript>().target.Add(this.transform.parent.Find("1T"));
            gameobj.GetComponent<MilitaryAIScript>().target.Add(this.transform.parent.Find("2T"));
            gameobj.GetComponent<MilitaryAIScript>().speed = ranSpeed;
            
            npcs.Add(gameobj);
        }
    }

    void Update()
    {

    }
}
