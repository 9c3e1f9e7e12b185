using UnityEngine;

public class CloudScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Widens the sprite slightly every frame without limit, so growth depends on frame rate.
        gameObject.GetComponent<SpriteRenderer>().size += new Vector2(0.002f, 0);
    }
}
