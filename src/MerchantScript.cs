/*
 * Sets up shop slots and handles purchases. Each frame, any item image without children is moved
 * to the child named "Slot" plus its 1-based index, enabled, and given a yellow "Cost" label. Once
 * that label is its child, the setup does not repeat for it. Buy and AMMO compare the Inventory's
 * money with the chosen price. When the money stays at or above zero they deduct the price, play
 * this object's AudioSource, and add one item or a fixed amount of ammo to PlayerScript.maxammo.
 */
using UnityEngine;
using UnityEngine.UI;

public class MerchantScript : MonoBehaviour
{
    public Image[] items;
    /// <summary>
    /// Indexed together with items for labels; Buy and AMMO also read indices 0 to 5, so all
    /// options need at least six prices.
    /// </summary>
    public float[] prices;
    public GameObject inventory;
    public Font font;
    public GameObject plr;
    float cost;
    int wpn;
    float ammo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null && items[i].transform.childCount < 1)
            {
                // i = 0 uses the child "Slot1".
                string slotstr1 = "Slot" + (i + 1);
                items[i].transform.position = gameObject.transform.Find(slotstr1).transform.position;
                items[i].enabled = true;
                GameObject obj = new GameObject("Cost");
                Text tx = obj.AddComponent<Text>();
                obj.AddComponent<Outline>();
                tx.text = "$" + prices[i];
                tx.font = font;
                tx.raycastTarget = false;
                tx.color = Color.yellow;
                tx.alignment = TextAnchor.MiddleCenter;
                tx.fontSize = 40;
                tx.fontStyle = FontStyle.Bold;
                obj.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 1f);
                obj.transform.position = new Vector3(gameObject.transform.Find(slotstr1).transform.position.x - 14f, gameObject.transform.Find(slotstr1).transform.position.y - 12f, gameObject.transform.Find(slotstr1).transform.position.z);
                // Parented to the slot first, then to the image, where its presence stops this
                // setup from running again.
                obj.transform.SetParent(gameObject.transform.Find(slotstr1).gameObject.transform);
                
                obj.transform.SetParent(items[i].transform);


            }
        }
        
    }
    public void Buy(int item)
    {
        // Item 2 costs prices[3], 3 costs prices[4] and 4 costs prices[5]; any other number keeps
        // the cost from the previous attempt.
        if (item == 2)
            cost = prices[3];
        else if (item == 3)
            cost = prices[4];
        else if (item == 4)
            cost = prices[5];


        // Exact funds suffice: 20 money and a cost of 20 buys the item and leaves 0.
        if (inventory.GetComponent<Inventory>().money - cost >= 0)
        {
            inventory.GetComponent<Inventory>().items[item]++;
            inventory.GetComponent<Inventory>().money -= cost;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
    public void AMMO(string type)
    {
        // AK gives 30 rounds to weapon 1 for prices[1], UZI 50 to weapon 0 for prices[0], RPG 1 to
        // weapon 2 for prices[2]; an unknown type keeps the previous cost, weapon and amount.
        if(type == "AK")
        {
            cost = prices[1];
            wpn = 1;
            ammo = 30f;
        }
        if(type == "UZI")
        {
            cost = prices[0];
            wpn = 0;
            ammo = 50f;
        }
        if (type == "RPG")
        {
            cost = prices[2];
            wpn = 2;
            ammo = 1;
        }

        if(inventory.GetComponent<Inventory>().money - cost >= 0)
        {
            plr.GetComponent<PlayerScript>().maxammo[wpn] += ammo;
            inventory.GetComponent<Inventory>().money -= cost;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
