/*
 * Controls a boss that walks left to a target point, throws grenades, charges the player and dies.
 * Start caches child objects and the _GM music, then starts Move. Update starts Shoot once the
 * boss reaches the target while hp is above nextstage, and starts Charge once hp is at nextstage
 * or below. Charge runs left past the player and ends in Die, which grants money, restores the
 * music and rewrites the Sivrin and merchant dialogues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoatBoss : MonoBehaviour
{
    private GameObject goat;

    private AudioClip bgsong;

    public float hp;
    private float nextstage;
    public AudioClip bossbtl;

    public GameObject grenade;
    private Vector3 finalpos;
    public Sprite shoot;

    private float speed;
    private bool activated;
    private GameObject plr;

    private GameObject spawn;

    private Animator anim;

    private bool dead;
    
    private GameObject explosion;

    private bool activated2;

    private bool charging;

    public GameObject merchant;
    public GameObject inv;




    void Start()
    {
        goat = gameObject;

        // Saved so that Die can put the level music back.
        bgsong = GameObject.Find("_GM").GetComponent<AudioSource>().clip;


        // Replaces any hp set in the Inspector; at 30 or less, Update switches to Charge.
        hp = 1000;
        nextstage = 30;
        // Read once, so it stays fixed while the boss and its Targ child move.
        finalpos = gameObject.transform.Find("Targ").position;

        speed = 0.01f;


        spawn = goat.transform.Find("GrenadeSpawn").gameObject;

        plr = GameObject.Find("MainCharacter");

        explosion = transform.Find("Explosion").gameObject;
        

        anim = gameObject.GetComponent<Animator>();




        StartCoroutine(Move());
    }



    void Update()
    {
        // Runs every frame; Shoot guards itself and charging keeps Charge to one run, so starting
        // them here never stacks coroutines.
        if (goat.transform.position.x <= finalpos.x && hp > nextstage)
        {
            StartCoroutine(Shoot());
        }

        else if(hp <= nextstage && !charging)
        {
            StartCoroutine(Charge());
        }

        // If the boss has already dropped below 1 hp, Charge reads this flag and does not kill the
        // player.
        if(hp < 1)
        {
            dead = true;
        }

        
    }

    /// <summary>
    /// Steps left by 0.005 until the boss's x is no longer greater than the player's. Passing the
    /// player ends in Die; an exactly equal x ends without it.
    /// </summary>
    IEnumerator Charge()
    {
        charging = true;
        goat.transform.Find("Overlay").gameObject.GetComponent<SpriteRenderer>().enabled = false;


        anim.enabled = true;

        while (goat.transform.position.x > plr.transform.position.x)
        {
            goat.transform.position += new Vector3(-0.005f, 0, 0);

            yield return new WaitForSeconds(0.001f);
        }

        

        if (goat.transform.position.x < plr.transform.position.x && !dead)
        {
            //plr Dies
            plr.GetComponent<PlayerScript>().Health = 0;
            Die(); 
        }


        else if(goat.transform.position.x < plr.transform.position.x && dead)
        {
            
            Die();
        }

        // Sets the boss upright again.
        goat.transform.rotation = Quaternion.Euler(0, 0, 0);


    }


    

    IEnumerator Move()
    {
        while (goat.transform.position.x > finalpos.x)
        {
            // Such short waits end on the next frame, so the boss walks speed units per frame.
            goat.transform.position += new Vector3( -speed ,0,0);

            yield return new WaitForSeconds(0.005f);
        }
    }


    private void Die()
    {
        // activated2 limits Die's effects to a single run.
        if (!activated2)
        {
            activated2 = true;
            Debug.Log("DIEEEEED");
            dead = true;

            explosion.GetComponent<SpriteRenderer>().enabled = true;


            if (!goat.GetComponent<AudioSource>().isPlaying)
            {
                goat.GetComponent<AudioSource>().Play();
            }

            hp = 0;

            goat.GetComponent<BoxCollider2D>().enabled = false;

            // Leaves 5 s for the explosion and sound before the boss is removed.
            Destroy(gameObject, 5);

            inv.GetComponent<Inventory>().money += 200;

            GameObject.Find("_GM").GetComponent<AudioSource>().clip = bgsong;

            GameObject.Find("_GM").GetComponent<AudioSource>().Play();

            // Raises Sivrin's stage by one and replaces its lines; DialogueManager acts on the new
            // stage when that conversation ends.
            GameObject.Find("Sivrin").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset += 1;
            GameObject.Find("Sivrin").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Clear();
            GameObject.Find("Sivrin").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Thanks alot for the help. You can now buy whatever you need from the merchant.");
            GameObject.Find("Sivrin").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("But... may I ask you something? Could you please head south and talk to the muslims? They are probably very upset about their goat that you killed");
            GameObject.Find("Sivrin").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Please make a deal with them so we can live in peace alongside each other");


            // Raises the merchant's stage; at stage 1, DialogueManager opens the shop after the
            // merchant's dialogue.
            GameObject.Find("MerchantCharacter").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogueset += 1;
            GameObject.Find("MerchantCharacter").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Clear();

            GameObject.Find("MerchantCharacter").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Thank you kind friend! We wouldn't be able to do it without ya!");
            GameObject.Find("MerchantCharacter").transform.GetChild(0).GetComponent<DialogueTrigger>().dialogue.sentences.Add("Would you like to browse my goods?");


            


        }

    }

   

    IEnumerator Shoot()
    {



        if(!activated)
        {



            activated = true;

            yield return new WaitForSeconds(1f);


            //SET CHANGE


            goat.GetComponent<SpriteRenderer>().sprite = shoot;

            goat.transform.Find("Overlay").gameObject.GetComponent<SpriteRenderer>().enabled = true;

            // The aim point is fixed when shooting starts, 20 units above where the player was at
            // that moment.
            Vector3 target = new Vector3(plr.transform.position.x, plr.transform.position.y + 20, plr.transform.position.z);

            // Throwing stops once hp falls below 50, while Charge only starts at 30 or less.
            while (hp >= 50)
            {
                yield return new WaitForSeconds(0.5f);
                float force;
                // Whole numbers 150 to 899, scaled by the fixed time step, so the launch speed
                // does not depend on frame time.
                force = Random.Range(150, 900);

               


                GameObject grenade1 = Instantiate(grenade, spawn.transform.position, spawn.transform.rotation);

                // For example, a force of 500 with a 0.02 s fixed step gives a speed of 10 toward
                // the aim point.
                grenade1.GetComponent<Rigidbody2D>().velocity = (target - transform.position).normalized * force * Time.fixedDeltaTime;

                // Each grenade starts its own fuse.
                grenade1.transform.Find("GameObject").GetComponent<GrenadeTrigger>().Trigger();


            }
           
            
        }
        
    }


}
