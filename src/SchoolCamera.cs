/*
 * Makes the camera follow the character's x, clamped between minX.x and maxX.x, while y and z stay
 * fixed at YZ's values.
 */
using UnityEngine;

public class SchoolCamera : MonoBehaviour
{
    public Vector3 minX;
    public Vector3 maxX;
    public Vector3 YZ;
    public Transform character;
    void Start()
    {
        
    }

    void Update()
    {
        // Only the x parts of minX and maxX are used; at or past maxX.x the camera is pinned
        // there.
        if (character.position.x < maxX.x && character.position.x > minX.x)
        {
            transform.position = new Vector3(character.position.x, YZ.y, YZ.z);
        }
        else if (character.position.x < maxX.x && character.position.x <= minX.x)
        {
            transform.position = new Vector3(minX.x, YZ.y, YZ.z);
        }
        else
        {
            transform.position = new Vector3(maxX.x, YZ.y, YZ.z);
        }
    }
}
