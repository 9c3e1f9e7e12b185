/*
 * Mirrors item counts onto UI slots every frame, for each index from 3 up. A positive count moves
 * that item's image into the first empty child whose name contains "Slot" and gives it an "Amount"
 * label. A zero or negative count hides the image, destroys its label and moves it back under the
 * "Items" child. The items and images arrays are read with the same index, so images must be at
 * least as long as items. MerchantScript's purchases raise items and lower money, and UseMed
 * spends the count at index 3 to heal the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public int[] items;
    public Image[] images;
    private int slot;
    public Font font;
    private string slotstr;
    private GameObject freeslot;
    public float money;
    // Start is called before the first frame update
    void Start()
    {
        slot = 1; 
    }

    // Update is called once per frame
    void Update()
    {
        // Indexes below 3 are never shown here; index 3 is the count UseMed consumes.
        for(int i = 3; i < items.Length;i++)
        {
            if(items[i] <= 0)
            {
                // A child means the Amount label still exists, so this cleanup runs once per
                // emptied item, not every frame.
                if(images[i].transform.childCount > 0)
                {
                    images[i].enabled = false;
                    Destroy(images[i].transform.Find("Amount").gameObject);
                    images[i].transform.SetParent(gameObject.transform.Find("Items"));
                }
            }
            if(items[i] > 0)
            {
                // Picks the first child with no children whose name contains "Slot"; if none is
                // free, freeslot keeps its previous value.
                for(int b = 0; b < gameObject.transform.childCount;b++)
                {
                    
                    if(gameObject.transform.GetChild(b).transform.childCount <= 0 && gameObject.transform.GetChild(b).gameObject.name.Contains("Slot"))
                    {
                        freeslot = gameObject.transform.GetChild(b).gameObject;
                        break;
                    }
                    Debug.Log(freeslot);
                }    
                ///Check if it already instansied, if not then instansiate it.
                if(images[i].transform.childCount <= 0)
                {
                    // An image with no children has not been placed yet, so it goes into the free
                    // slot and gets a fresh label.
                    images[i].transform.SetParent(freeslot.transform);
                    images[i].transform.position = freeslot.transform.position;
                    images[i].enabled = true;
                    GameObject obj = new GameObject("Amount");
                    Text tx = obj.AddComponent<Text>();
                    // A count of 1 shows no number; a count of 3 shows "3".
                    if (items[i] > 1)
                        tx.text = items[i].ToString();
                    else
                        tx.text = string.Empty;
                    obj.AddComponent<Outline>();
                    tx.font = font;
                    tx.color = Color.white;
                    tx.alignment = TextAnchor.MiddleCenter;
                    tx.fontSize = 50;
                    tx.fontStyle = FontStyle.Bold;
                    obj.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.7f, 0.7f, 1f);
                    // The label sits 17 units left of and below the slot centre, then is parented
                    // to the image so the image counts as placed.
                    obj.transform.position = new Vector3(freeslot.transform.position.x - 17f, freeslot.transform.position.y - 17f, freeslot.transform.position.z);
                    obj.transform.SetParent(images[i].transform);
                }
                else
                {
                    if(images[i].transform.childCount >= 1)
                    {
                        // Already placed: only the label text is refreshed to the new count.
                        Text tx = images[i].transform.Find("Amount").GetComponent<Text>();
                        if (items[i] > 1)
                            tx.text = items[i].ToString();
                        else
                            tx.text = string.Empty;
                    }
                }
                 
                slot++;
            }
            
        }
        slot = 1;
    }
    public void UseMed()
    {
        // Heals 50 and caps at 100, so Health 80 becomes 130 and is then clamped to 100; with a
        // zero count nothing happens.
        if(items[3] > 0)
        {
            items[3]--;
            GameObject.Find("MainCharacter").GetComponent<PlayerScript>().Health += 50f;
            if (GameObject.Find("MainCharacter").GetComponent<PlayerScript>().Health > 100f)
                GameObject.Find("MainCharacter").GetComponent<PlayerScript>().Health = 100f;
        }
    }
}
