using UnityEngine;

public class MainMenuSetTriggerOpen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Fires the "Open" trigger once when the menu object starts.
        GetComponent<Animator>().SetTrigger("Open");
    }
}
