/*
 * Keeps the Rigidbody2D of each Enemy-tagged collider inside this trigger, adding on enter and
 * removing one matching entry on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnockBackArray : MonoBehaviour
{
    public List<Rigidbody2D> knockbackobj = new List<Rigidbody2D>();
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            knockbackobj.Add(collision.GetComponent<Rigidbody2D>());
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            knockbackobj.Remove(collision.GetComponent<Rigidbody2D>());
        }
    }
}
