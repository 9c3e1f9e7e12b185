/*
 * Each frame, this object's Text shows "$" followed by the money on the linked Inventory.
 */
using UnityEngine;

public class ShowMoney : MonoBehaviour
{
    public GameObject inventory;
    void Start()
    {

    }

    void Update()
    {
        base.gameObject.GetComponent<UnityEngine.UI.Text>().text = ("$" + inventory.GetComponent<Inventory>().money.ToString());
    }
}
