using UnityEngine;

/// <summary>
/// Menu effect: drops up to 60 ammo prefabs, one per 0.5 s, starting 1 s after Start.
/// </summary>
public class MainMenuDropper : MonoBehaviour
{
    public GameObject ammo;
    float dropspeed;
    float rndm;
    float amount;
    // Start is called before the first frame update
    void Start()
    {
        dropspeed = Time.time + 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if(dropspeed < Time.time && amount < 60)
        {
            amount++;
            // Horizontal spread of up to 2 units either side of this object.
            rndm = Random.Range(-2f, 2f);
            Vector3 vec = new Vector3(transform.position.x + rndm, transform.position.y,transform.position.z);
            Instantiate(ammo, vec, transform.rotation);
            dropspeed = Time.time + .5f;
        }
    }
}
