/*
 * Everything runs in FixedUpdate, which reads the keys Update stored in pressed and clears them at
 * its end. Each step goes in a fixed order: Escape menu, walking, jump, attack gating, melee
 * skills or UZI fire, reload, inventory, weapon scroll, then the death check. Coroutines share
 * state with it through flags: firerate re-arms canshoot, Reload holds isreloading (which freezes
 * weapon scrolling), Die holds dead (which blocks moving and attacking), and ExplodeCD re-arms
 * explodecd. wpnindex and lastwpn track the equipped weapon alongside the weaponscroll slots,
 * which setalpha styles. The public Off methods clear animator parameters, and SwingOff and
 * ThrowOff also settle mana.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the player: movement, jumping, the Escape menu, weapon scrolling, melee skills, UZI fire
/// and reload, and death with respawn. Most input is read in FixedUpdate; key presses are caught in
/// Update and kept for the next physics step, so none is missed in a frame without one.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    Animator anim;
    Animator wpnanim;
    public Animator blackscreen;
    /// <summary>
    /// Parameter IDs are hashed once here, but WeaponHolding is still set by its string name in the
    /// scroll code.
    /// </summary>
    int Kick = Animator.StringToHash("Kick");
    int Walk = Animator.StringToHash("Walk");
    int Jump = Animator.StringToHash("Jump");
    int wpnholding = Animator.StringToHash("WeaponHolding");
    int swing = Animator.StringToHash("Swing");
    int throw1 = Animator.StringToHash("Throw");
    int explode = Animator.StringToHash("Explode");
    int ult = Animator.StringToHash("Ult");

    /// <summary>
    /// Start sets both Health and maxHP to 100, replacing any Inspector values, and Die restores
    /// Health from maxHP.
    /// </summary>
    public float Health;
    public float maxHP;

    // mana & spells
    public float mana;
    /// <summary>
    /// The throw cost is checked when Alpha1 is pressed but is only spent later, in ThrowOff.
    /// </summary>
    float throwcost;
    float explodecost;
    bool dead;
    /// <summary>
    /// Both cooldown flags mean "ready" when true; Explode clears its flag and ExplodeCD sets it
    /// again.
    /// </summary>
    bool throwcd;
    bool explodecd;
    public Canvas youdied;

    /// <summary>
    /// ammo holds the loaded rounds for each weapon slot and maxammo holds the reserve; only slot
    /// 0, the UZI, is fired or refilled in this class.
    /// </summary>
    public float[] ammo;
    public float[] maxammo;
    /// <summary>
    /// Holding R starts no reload until Time.time passes this value, which is set 1.5 s after a UZI
    /// reload attempt.
    /// </summary>
    float readyreload;
    bool canshoot;
    public float oneattime;
    public string HouseName;
    public bool canjump;
    /// <summary>
    /// 0 means empty hands; a value k means weapons[k-1] is held and weaponscroll slot k-1 is
    /// highlighted, so it ranges from 0 up to the weapon count.
    /// </summary>
    int wpnindex;
    GameObject UZI;
    GameObject AK;
    GameObject RPG;
    GameObject järnrör;
    /// <summary>
    /// The weapon currently shown, or null when empty-handed; its name picks between melee skills
    /// ("Järnrör") and firing ("UZI").
    /// </summary>
    public GameObject lastwpn;
    public bool holdingwpn;
    public Image dialogopen;
    public Canvas Shop;
    public GameObject bulletRPG;
    public GameObject bullet;
    public GameObject bulletAK;
    GameObject barrelUZI;
    GameObject barrelAK;
    GameObject barrelRPG;
    GameObject brl;
    bool open;
    public Canvas inventory;
    public Canvas escape;
    bool MenuOpen;
    /// <summary>
    /// While any of these canvases is enabled, attacks are blocked.
    /// </summary>
    public Canvas[] uis;
    bool canattack;
    public Animator dialogbox;
    public Canvas weaponscroll;
    public Transform spawnpoint;
    Camera maincam;
    public GameObject cameras;
    bool isreloading;

    AudioSource reloadsound;
    float alpha;
    /// <summary>
    /// Presses caught in Update are read by the next FixedUpdate and cleared at its end; because
    /// the check uses Contains, a key pressed twice before then counts once.
    /// </summary>
    List<KeyCode> pressed = new List<KeyCode>();
    /// <summary>
    /// Only these keys are stored; A, D, R and the mouse buttons are read as held states directly
    /// inside FixedUpdate.
    /// </summary>
    static readonly KeyCode[] pressKeys = { KeyCode.Escape, KeyCode.W, KeyCode.B, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3 };
    private void Awake()
    {
        mana = 100;
        // From a full 100 mana, a throw cost of 50 allows at most two throws.
        throwcost = 50;
        explodecost = 15;
        throwcd = true;
        explodecd = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Cached so Die can re-enable this camera after switching off the others.
        maincam = Camera.main;
        anim = gameObject.GetComponent<Animator>();
        Health = 100;
        maxHP = 100;
        // Needs child objects named "UZI" (with a "Barrel" child) and "Järnrör" (with at least one
        // child); if either is missing, Find returns null and the .gameObject access throws.
        UZI = transform.Find("UZI").gameObject;
        järnrör = transform.Find("Järnrör").GetChild(0).gameObject;
        barrelUZI = UZI.transform.Find("Barrel").gameObject;
        reloadsound = gameObject.GetComponent<AudioSource>();
        canshoot = true;
    }
    void Update()
    {
        // GetKeyDown is true for one frame only, and a frame can pass with no physics step, so
        // presses are recorded here.
        foreach (KeyCode key in pressKeys)
        {
            if (Input.GetKeyDown(key))
                pressed.Add(key);
        }
    }
    private void FixedUpdate()
    {
        // Keeps only the yaw, undoing any tilt on x or z each step.
        gameObject.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
        // The cast truncates, so 0.9 HP reaches the animator as 0.
        anim.SetInteger("HP", (int)Health);

        // Escape toggles the menu: opening affects only the "Button" animator and the "Image",
        // while closing resets every child.
        if(pressed.Contains(KeyCode.Escape))
        {
            if(!MenuOpen)
            {
                MenuOpen = true;
                escape.transform.Find("Button").GetComponent<Animator>().SetBool("Open", true);
                escape.transform.Find("Image").GetComponent<Image>().enabled = true;
            }
            else if(MenuOpen)
            {
                MenuOpen = false;
                // Each child without an Animator must carry an Image; otherwise GetComponent
                // returns null and the call throws.
                for (int i = 0; i < escape.transform.childCount; i++)
                {

                    if(escape.transform.GetChild(i).GetComponent<Animator>() != null)
                    {
                        escape.transform.GetChild(i).GetComponent<Animator>().SetBool("Open", false);
                    }
                    else
                    {
                        escape.transform.GetChild(i).GetComponent<Image>().enabled = false;
                    }
                    
                }

                
            }
        }

        // Holding both A and D fires the walk trigger but moves the player in neither direction.
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.A))
        {
            if (!dead)
            {
                anim.SetTrigger(Walk);
                if (Input.GetKey(KeyCode.D) & !Input.GetKey(KeyCode.A))
                {
                    // Moves 0.1 units per physics step, which at a 0.02 s fixed step is 5 units
                    // per second.
                    gameObject.transform.position += new Vector3(0.1f, 0, 0);
                    var a = gameObject.transform.rotation;
                    // Writes the rotation's raw y component: 0 to face right here, and 180 below
                    // to face left.
                    a.y = 0;
                    gameObject.transform.rotation = a;
                }
                else if (!Input.GetKey(KeyCode.D) && Input.GetKey(KeyCode.A))
                {
                    gameObject.transform.position -= new Vector3(0.1f, 0, 0);
                    var a = gameObject.transform.rotation;
                    a.y = 180;
                    gameObject.transform.rotation = a;
                }
            }
            else
            {
                WalkOff();
            }

        }
        else
        {
            WalkOff();
        }
        // canjump is cleared here, so further W presses do nothing until it is set true again.
        if (pressed.Contains(KeyCode.W) & canjump & !dead)
        {
            canjump = false;
            anim.SetTrigger(Jump);
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 5), ForceMode2D.Impulse);
        }



        // Any enabled canvas blocks attacks; with an empty uis array the loop never runs and
        // canattack keeps its previous value.
        for (int i = 0; i < uis.Length; i++)
        {
            if (uis[i].enabled)
            {
                canattack = false;
                break;
            }
            else
            {
                canattack = true;
            }
        }

        if (dialogbox.GetBool("IsOpen"))
        {
            canattack = false;
        }
        if(escape.transform.Find("Image").GetComponent<Image>().enabled)
        {
            canattack = false;
        }

        if(canattack)
        {
            // The melee skills apply only while the Järnrör is held and the player is alive.
            if (järnrör != null && lastwpn != null && lastwpn.name == "Järnrör" && !dead)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    anim.SetTrigger(swing);
                }
                // Example: with mana 60 the check passes (60 - 50 >= 0), and ThrowOff later takes
                // the 50, leaving 10. A throw already pending in the animator blocks another.
                if (pressed.Contains(KeyCode.Alpha1) && !anim.GetBool(throw1) && (mana - throwcost >= 0) && throwcd)
                {

                    anim.SetTrigger(throw1);
                }
                // Explode needs and spends 15 mana, then waits out its 40 second cooldown.
                if (pressed.Contains(KeyCode.Alpha2) && (mana - explodecost >= 0) && explodecd)
                {
                    KnockBack();
                    mana -= explodecost;
                    explodecd = false;
                    StartCoroutine(ExplodeCD(40));

                }
                // The ult trigger costs no mana and has no cooldown here.
                if(pressed.Contains(KeyCode.Alpha3))
                {
                    anim.SetTrigger(ult);

                }
            }

            else if (Input.GetMouseButton(0) && canshoot && canattack && !dead)
            {
                // Reached whenever the melee condition fails and the mouse is held; fire itself
                // shoots only with the UZI.
                fire();
            }
        }
        // R is read as held, so every step it stays down can start Reload; the isreloading guard
        // inside Reload stops overlapping runs.
        if (Input.GetKey(KeyCode.R) && readyreload < Time.time)
        {
            // A reload starts if any slot is below its magazine size (50, 30, 1), yet Reload
            // only refills a UZI below 50.
            if (ammo[0] < 50 || ammo[1] < 30 || ammo[2] < 1)
            {
                StartCoroutine(Reload());
            }
        }

        // B flips the inventory canvas on or off, except while a dialog or the shop is open.
        if (!dialogopen.GetComponent<Animator>().GetBool("IsOpen") && !Shop.enabled && pressed.Contains(KeyCode.B))
        {
            if (inventory.enabled)
            {
                open = false;
            }
            else
            {
                open = true;
            }
            Inventory(open);

        }
        // Weapon switching is frozen during a reload and while a dialog or the shop is open.
        if(!gameObject.GetComponent<PlayerScript>().isreloading)
        if (!dialogopen.GetComponent<Animator>().GetBool("IsOpen") && !Shop.enabled)
        {

            // The weapon list is rebuilt every step from the children tagged "Weapon", in
            // hierarchy order, so the j-th weapon maps to weaponscroll slot j.
            int j = 0;
            List<GameObject> weapons = new List<GameObject>();
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).tag == "Weapon")
                {

                    weapons.Add(transform.GetChild(i).gameObject);
                    // weaponscroll needs at least as many children as there are weapons. An icon
                    // is made only for an empty slot, so each slot gets its icon once.
                    if (weaponscroll.transform.GetChild(j).childCount < 1)
                    {
                        GameObject wpnfield = new GameObject(transform.GetChild(i).name);
                        wpnfield.transform.SetParent(weaponscroll.transform.GetChild(j));
                        wpnfield.transform.position = weaponscroll.transform.GetChild(j).position;
                        wpnfield.transform.localScale = new Vector2(1f, 1f);
                        Image img = wpnfield.AddComponent<Image>();
                        // The sprite is loaded from Resources by the weapon's name, so a Resources
                        // sprite must carry that same name.
                        img.sprite = Resources.Load<Sprite>(transform.GetChild(i).name);
                        img.preserveAspect = true;
                        var temp = img.color;
                        temp.a = 0.8f;
                        img.color = temp;


                    }
                    j++;
                }

            }
            // weapon toggle
            if (Input.GetAxis("Mouse ScrollWheel") > 0 && wpnindex < weapons.Count)
            {
                // Example with three weapons and wpnindex 1: slot 0 shrinks and dims, wpnindex
                // becomes 2, weapons[1] is shown, and slot 1 grows to 0.7 scale. When wpnindex
                // equals the count, scrolling up does nothing.
                if (wpnindex > 0)
                {
                    weaponscroll.transform.GetChild(wpnindex - 1).localScale = new Vector2(0.5f, 0.5f);
                    setalpha(0.3f, 1, true);

                }
                wpnindex++;


                anim.SetInteger("WeaponHolding", wpnindex);

                // Null means the hands were empty, so there is no previous sprite to hide.
                if (lastwpn == null)
                {
                    lastwpn = weapons[wpnindex - 1];
                    weaponscroll.transform.GetChild(wpnindex - 1).localScale = new Vector2(0.7f, 0.7f);
                    setalpha(0.5f, 1, true);

                    // The sprite may sit on the weapon itself or on one of its children, so both
                    // lookups are tried; the same pattern repeats below.
                    if (lastwpn.GetComponent<SpriteRenderer>() != null)
                    {
                        lastwpn.GetComponent<SpriteRenderer>().enabled = true;
                    }
                    else
                    {
                        lastwpn.GetComponentInChildren<SpriteRenderer>().enabled = true;
                    }
                }

                else
                {
                    if (lastwpn.GetComponent<SpriteRenderer>() != null)
                    {
                        lastwpn.GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else
                    {
                        lastwpn.transform.GetComponentInChildren<SpriteRenderer>().enabled = false;
                    }
                    lastwpn = weapons[wpnindex - 1];
                    weaponscroll.transform.GetChild(wpnindex - 1).localScale = new Vector2(0.7f, 0.7f);
                    setalpha(0.5f, 1, true);
                    if (lastwpn.GetComponent<SpriteRenderer>() != null)
                    {
                        lastwpn.GetComponent<SpriteRenderer>().enabled = true;
                    }
                    else
                    {
                        lastwpn.GetComponentInChildren<SpriteRenderer>().enabled = true;
                    }
                }


            }

            else if (Input.GetAxis("Mouse ScrollWheel") < 0 && wpnindex >= 0)
            {

                // wpnindex never drops below 0, so the downward test always passes; at 0 with
                // nothing held, the steps below change nothing.
                if (wpnindex > 0)
                {
                    weaponscroll.transform.GetChild(wpnindex - 1).localScale = new Vector2(0.5f, 0.5f);
                    setalpha(0.3f, 1, true);
                    wpnindex--;
                }
                // Back at 0, slot 0 is dimmed with minus 0 because wpnindex has already dropped;
                // the weapon is then hidden and released.
                if (wpnindex == 0)
                {
                    anim.SetInteger("WeaponHolding", wpnindex);
                    if (lastwpn != null)
                    {
                        weaponscroll.transform.GetChild(wpnindex).localScale = new Vector2(0.5f, 0.5f);
                        setalpha(0.3f, 0, false);

                        if (lastwpn.GetComponent<SpriteRenderer>() != null)
                        {
                            lastwpn.GetComponent<SpriteRenderer>().enabled = false;
                        }
                        else
                        {
                            lastwpn.GetComponentInChildren<SpriteRenderer>().enabled = false;
                        }
                        lastwpn = null;
                    }
                }
                else
                {
                    anim.SetInteger("WeaponHolding", wpnindex);
                    // With nothing held, scrolling down to k shows weapons[k-1].
                    if (lastwpn == null)
                    {
                        weaponscroll.transform.GetChild(wpnindex - 1).localScale = new Vector2(0.5f, 0.5f);
                        setalpha(0.3f, 1, true);

                        lastwpn = weapons[wpnindex - 1];
                        if (lastwpn.GetComponent<SpriteRenderer>() != null)
                        {
                            lastwpn.GetComponent<SpriteRenderer>().enabled = true;
                        }
                        else
                        {
                            lastwpn.GetComponentInChildren<SpriteRenderer>().enabled = true;
                        }
                    }

                    else
                    {
                        if (lastwpn.GetComponent<SpriteRenderer>() != null)
                        {
                            lastwpn.GetComponent<SpriteRenderer>().enabled = false;
                        }
                        else
                        {
                            lastwpn.transform.GetComponentInChildren<SpriteRenderer>().enabled = false;
                        }
                        lastwpn = weapons[wpnindex - 1];
                        weaponscroll.transform.GetChild(wpnindex - 1).localScale = new Vector2(0.7f, 0.7f);
                        setalpha(0.5f, 1, true);
                        if (lastwpn.GetComponent<SpriteRenderer>() != null)
                        {
                            lastwpn.GetComponent<SpriteRenderer>().enabled = true;
                        }
                        else
                        {
                            lastwpn.GetComponentInChildren<SpriteRenderer>().enabled = true;
                        }
                    }
                }
            }

        }

        // Die is started on every step while Health stays at or below 0; the dead flag makes each
        // repeat return at once.
        if (Health <= 0)
        {
            StartCoroutine(Die());
        }
        // Clearing here means each stored press is handled by one physics step only.
        pressed.Clear();
    }
    /// <summary>
    /// Styles slot wpnindex - minus: the slot's Image gets the given alpha, and its icon (child 0)
    /// gets the slot's color with alpha + 0.5, so 0.3 gives 0.8 and 0.5 gives 1.0. It also records
    /// whether a weapon is held.
    /// </summary>
    public void setalpha(float alpha, int minus, bool holding)
    {
        var temp = weaponscroll.transform.GetChild(wpnindex - minus).GetComponent<Image>().color;
        temp.a = alpha;
        weaponscroll.transform.GetChild(wpnindex - minus).GetComponent<Image>().color = temp;

        var temp1 = weaponscroll.transform.GetChild(wpnindex - minus).GetComponent<Image>().color;
        temp1.a = alpha + 0.5f;
        weaponscroll.transform.GetChild(wpnindex - minus).GetChild(0).GetComponent<Image>().color = temp1;

        holdingwpn = holding;
    }
    public void KickOff()
    {
        anim.SetBool(Kick, false);
    }
    public void WalkOff()
    {
        anim.SetBool(Walk, false);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.name == "Floor")
        {
            anim.SetBool(Jump, false);
        }
    }
    public void SwingOff()
    {
        anim.SetBool(swing, false);
        // Mana is added only if the result stays at or below 100: 95 becomes 100, but 97 stays 97.
        if (mana + 5 <= 100)
        {
            mana += 5;
        }
    }
    public void ThrowOff()
    {
        anim.SetBool(throw1, false);
        // Spends the cost that was checked when Alpha1 was pressed.
        mana -= throwcost;

    }
    public void ExplodeOff()
    {
        anim.SetBool(explode, false);
    }
    public void AddForceUp()
    {
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 3.5f), ForceMode2D.Impulse);

    }
    public void KnockBack()
    {
        // The targets come from the KnockBackArray list on the "ExplodeArrayTriggerObject" child.
        List<Rigidbody2D> rbs = transform.Find("ExplodeArrayTriggerObject").GetComponent<KnockBackArray>().knockbackobj;
        for (int i = 0; i < rbs.Count; i++)
        {
            float force = 30;

            // Objects tagged "Boss" take damage but are not pushed.
            if (rbs[i].tag != "Boss")
            {
                                
                // A target left of the player gets +30, which KnockBackForce negates into a push
                // toward -x, so each push points away from the player.
                if ((rbs[i].transform.position.x < transform.position.x))
                {
                    StartCoroutine(KnockBackForce(force, rbs[i]));
                }
                else
                {
                    StartCoroutine(KnockBackForce(-force, rbs[i]));
                }
            }
            
            // Integer Random.Range excludes the upper bound, so the damage is 2 to 6.
            int expdmg = Random.Range(2, 7);
            // Only the first of these three components found takes the damage and shows the
            // floating number.
            if (rbs[i].GetComponent<AI>())
            {
                rbs[i].GetComponent<AI>().hp -= expdmg;
                GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(expdmg.ToString(), rbs[i].transform, Color.yellow);
            }
            else if(rbs[i].GetComponent<MilitaryAIScript>())
            {
                rbs[i].GetComponent<MilitaryAIScript>().hp -= expdmg;
                GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(expdmg.ToString(), rbs[i].transform, Color.yellow);
            }
            else if(rbs[i].GetComponent<GoatBoss>())
            {
                rbs[i].GetComponent<GoatBoss>().hp -= expdmg;
                GameObject.Find("_GM").GetComponent<TextFloatController>().CreateFloatingText(expdmg.ToString(), rbs[i].transform, Color.yellow);
            }
        }
    }
    /// <summary>
    /// Waits the given number of seconds, then allows Explode again.
    /// </summary>
    IEnumerator ExplodeCD(float time)
    {
        yield return new WaitForSeconds(time);
        explodecd = true;
    }
    /// <summary>
    /// Pushes over 10 ticks, each spaced 0.01 s apart. The magnitude shrinks by (|force|-i)/|force|:
    /// with force 30 or -30, tick 9 pushes 21/30 as hard as tick 0.
    /// </summary>
    IEnumerator KnockBackForce(float force, Rigidbody2D obj)
    {
        for (int i = 0; i < 10; i++)
        {
            // The sign is flipped: force 30 at tick 0 gives (-30, 0).
            Vector2 dir = new Vector2(-(force * ((Mathf.Abs(force) - i) / Mathf.Abs(force))), 0);

            obj.AddForce(dir);
            yield return new WaitForSeconds(0.01f);
        }
    }
    IEnumerator Reload()
    {
        // Holding R starts this coroutine on every step during the 2 s wait, so this guard keeps
        // the runs from overlapping.
        if (!isreloading)
        {
            isreloading = true;
            if (lastwpn != null && lastwpn.name == "UZI" && ammo[0] < 50)
            {
                if (maxammo[0] > 0)
                {
                    reloadsound.Play();
                }


                // When the reserve is too small to fill the magazine: ammo 10 and reserve 20 give
                // 20 + 10 - 50 = -20, so after 2 s ammo is 30 and the reserve is 0.
                if (maxammo[0] + ammo[0] - 50 < 0 && maxammo[0] > 0)
                {
                    yield return new WaitForSeconds(2);
                    ammo[0] = ammo[0] + maxammo[0];
                    maxammo[0] = 0;

                }
                else if (maxammo[0] + ammo[0] - 50 >= 0)
                {
                    // When the reserve is enough: ammo 10 and reserve 100 give a pooled 110, then
                    // ammo 50 and reserve 60. With a reserve of 0 neither branch runs, so nothing
                    // waits or changes.
                    yield return new WaitForSeconds(2);
                    maxammo[0] = maxammo[0] + ammo[0];
                    ammo[0] = 50;
                    maxammo[0] = maxammo[0] - 50;
                }
                // Set even when nothing was loaded, so R is ignored for 1.5 s after any UZI reload
                // attempt.
                readyreload = Time.time + 1.5f;
            }

            // Released only after the wait, so weapon scrolling stays frozen for the 2 s.
            isreloading = false;
        }

    }
    /// <summary>
    /// Clears canshoot and always starts firerate, allowing at most one shot per 0.1 s; only a UZI
    /// with loaded ammo actually fires.
    /// </summary>
    void fire()
    {
        if (canshoot)
        {
            canshoot = false;
            if (lastwpn != null && lastwpn.name == "UZI" && ammo[0] > 0)
            {
                canshoot = false;
                brl = barrelUZI;
                // The barrel is converted to screen space so it can be compared with
                // Input.mousePosition, which is given in pixels.
                Vector3 difference = Camera.main.WorldToScreenPoint(brl.transform.position);

                Vector3 direction = (Input.mousePosition - difference).normalized;

                // The bullet's rotation is the atan2 angle of the aim vector, in degrees around z.
                Quaternion lookRotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);

                barrelUZI.transform.parent.Find("Fire").GetComponent<SpriteRenderer>().enabled = true;

                ammo[0]--;

                brl.GetComponent<AudioSource>().Play();
                GameObject thebullet;

                thebullet = Instantiate(bullet, brl.transform.position, lookRotation);
                thebullet.name = lastwpn.name;
                // This runs inside FixedUpdate, where Time.deltaTime equals the fixed step; at
                // 0.02 s the bullet moves 20 units per second.
                thebullet.GetComponent<Rigidbody2D>().velocity = direction * 1000 * Time.deltaTime;
                // The bullet is removed after 2 s, and showfire hides the muzzle flash after 0.2
                // s.
                Destroy(thebullet, 2);
                StartCoroutine(showfire());

            }
        }
        StartCoroutine(firerate());
    }
    IEnumerator showfire()
    {
        yield return new WaitForSeconds(0.2f);
        barrelUZI.transform.parent.Find("Fire").GetComponent<SpriteRenderer>().enabled = false;
    }
    IEnumerator firerate()
    {
        yield return new WaitForSeconds(0.1f);
        canshoot = true;
    }
    /// <summary>
    /// Timeline: the "You died" fade, 2.5 s, the black fade, 1 s, teleport and heal, 0.5 s, then
    /// fade back; about 4 s in all, with dead set the whole time.
    /// </summary>
    IEnumerator Die()
    {
        if (!dead)
        {
            dead = true;

            youdied.GetComponent<Animator>().SetTrigger("Fade");
            yield return new WaitForSeconds(2.5f);
            blackscreen.Play("Fade");
            yield return new WaitForSeconds(1);
            // Turns off every camera under cameras and then re-enables the main one, so the
            // respawn is always viewed through it.
            for (int i = 0; i < cameras.transform.childCount; i++)
            {
                if(cameras.transform.GetChild(i).GetComponent<Camera>() != null)
                {
                    cameras.transform.GetChild(i).GetComponent<Camera>().enabled = false;
                }
            }
            maincam.enabled = true;

            // Health returns to maxHP only after the teleport.
            gameObject.transform.position = spawnpoint.position;
            Health = maxHP;
            yield return new WaitForSeconds(0.5f);
            blackscreen.Play("Fade1");
            dead = false;
        }
    }
    void Inventory(bool open)
    {
        inventory.enabled = open;
    }

}
