/*
 * Shows the configured message while any collider is inside this trigger, and hides and clears it
 * when one leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextZoneMessage : MonoBehaviour
{
    public string message;
    public Text text;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        text.enabled = true;
        text.text = message;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        text.enabled = false;
        text.text = string.Empty;
    }
}
