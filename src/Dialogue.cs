/*
 * Serializable speaker name and sentence list, edited with multi-line areas in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public string name;

    [TextArea(3, 10)] public List<string> sentences = new List<string>();
}
